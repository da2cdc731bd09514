using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Text;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;

public class GameController : Singleton<GameController> {

  public ControlState _ControlState;
  public GameState _CurrentGameState;

  public int ControlParameter;

  public GameObject OpeningObject;

  public NewbieManager newbieManager;

  public bool IsJustEndNewbie = false;

  float delayTimer = 0;
  public ShootingStarController shootingStar;

  string cloudSaveData;
  bool isFromCloud = false;
  bool cloudLoadDone = false;

  public bool CurrentAutoSave {
    get {
      if (!PlayerPrefs.HasKey(Singleton<GlobalDefine>.Instance.AndroidResignString)) {
        PlayerPrefs.SetInt(Singleton<GlobalDefine>.Instance.AndroidResignString, 1);
        return true;
      }
      else {
        if (PlayerPrefs.GetInt(Singleton<GlobalDefine>.Instance.AndroidResignString) == 1)
          return true;
        else
          return false;
      }
    }
    set {
      if (value)
        PlayerPrefs.SetInt(Singleton<GlobalDefine>.Instance.AndroidResignString, 1);
      else
        PlayerPrefs.SetInt(Singleton<GlobalDefine>.Instance.AndroidResignString, 0);
    }
  }

  void Awake() {
  }

  void Start() {
    Singleton<GameController>.Instance.CurrentGameState = GameState.EGS_Init;
    Singleton<GameController>.Instance.CurrentControlState = ControlState.ECS_None;
    CheckCreateEventManager();
  }

  // Update is called once per frame
  void Update() {
    if (CurrentGameState == GameState.EGS_Init) {
      PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
    .EnableSavedGames()
    .Build();
      PlayGamesPlatform.InitializeInstance(config);
      PlayGamesPlatform.DebugLogEnabled = true;
      PlayGamesPlatform.Activate();
      if (!PlayerPrefs.HasKey(Singleton<GlobalDefine>.Instance.AndroidResignString))
        CurrentAutoSave = true;
      if (!SaveSystem.IsRecorded())
        CurrentGameState = GameState.EGS_Auth;
      else {
        CurrentGameState = GameState.EGS_Load;
        Singleton<UIManager>.Instance.closeLoadingMask();
      }
    }
    else if (CurrentGameState == GameState.EGS_Auth) {
      if (cloudLoadDone) {
        Debug.Log("@ after auth");
        Singleton<UIManager>.Instance.closeLoadingMask();
        if (!SaveSystem.IsRecorded() && !isFromCloud)
          CurrentGameState = GameState.EGS_Opening;
        else {
          cloudLoadDone = false;
          CurrentGameState = GameState.EGS_Load;
        }
      }
    }
    else if (CurrentGameState == GameState.EGS_Load) {
      
      if (!Singleton<Player>.Instance.isTicksConsuming()) {
        delayTimer += Time.deltaTime;
        if (delayTimer > 4) {
          Singleton<UIManager>.Instance.CloseLoading();
          CurrentGameState = GameState.EGS_Gameplay;
        }
      }
    }

    if (CurrentGameState == GameState.EGS_Gameplay && shootingStar!=null) {
      shootingStar.ShootingStarUpdate();
    }

    if (Input.GetKeyDown(KeyCode.Escape)) {
      if (Singleton<UIManager>.Instance.CurrentOpenedNormalUI == UITAG.None) {
        Singleton<Player>.Instance.SaveRecord();
        Application.Quit();
      }
      else
        Singleton<UIManager>.Instance.GetUIController<BasicUIController>(Singleton<UIManager>.Instance.CurrentOpenedNormalUI).CloseUI();

    }
  }

  public GameState CurrentGameState {
    get {
      return _CurrentGameState;
    }

    set {
      switch (value) {
        case GameState.EGS_Init:
          if (_CurrentGameState != GameState.EGS_None)
            return;
          else
            Singleton<UIManager>.Instance.init();
          break;

        case GameState.EGS_Auth:
          Singleton<Player>.Instance.configueLanguage();
          CheckAutoLoginFlow();
          break;

        case GameState.EGS_Gameplay:
          if (OpeningObject != null) {
            OpeningObject.GetComponent<OpeningManager>().DestroyOpening();
            OpeningObject = null;
          }
          if (newbieManager != null) {
            newbieManager.DestroyNewbieManager();
            newbieManager = null;
          }

          Singleton<MonsterViewManager>.Instance.SetMonsterViewDirty();
          Singleton<DecorationViewManager>.Instance.SetDecorationViewDirty();

          Singleton<UIManager>.Instance.refreshCoin();
          Singleton<UIManager>.Instance.refreshEnergy();

          Singleton<CloudManager>.Instance.AutoMove = true;

          Singleton<UIManager>.Instance.RemoveSkipButton();

          Singleton<UIManager>.Instance.GetUIController<UILeftFunctionButton>(UITAG.LeftfunctionButton).ClockLayout.SetActive(true);
          CheckLogin();

          setAndOpenDailyRewards();
          Singleton<UIManager>.Instance.GetUIController<UIHomeScreen>(UITAG.HomeScreen).SetMenuVisible(true);
          break;

        case GameState.EGS_Opening:
          OpeningObject.GetComponent<OpeningManager>().PlayOpening();
          if (Singleton<UIManager>.Instance.isLoadingOpened())
            Singleton<UIManager>.Instance.CloseLoading();

          Singleton<Player>.Instance._playerData.isSEOn = true;
          Singleton<Player>.Instance._playerData.isMusicOn = true;
          Singleton<Player>.Instance._playerData.isInformOn = true;
          break;

        case GameState.EGS_Load:
          {
            Singleton<Player>.Instance.LoadRecord(isFromCloud, cloudSaveData);
            Singleton<UIManager>.Instance.OpenLoading();
            if (OpeningObject != null) {
              OpeningObject.GetComponent<OpeningManager>().DestroyOpening();
              OpeningObject = null;
            }
            CheckAutoLoginFlow();
          }
          break;

        default:
          break;
      }

      _CurrentGameState = value;
    }
  }

  public ControlState CurrentControlState {
    get {
      return _ControlState;
    }

    set {
      if ((value != ControlState.ECS_None) && (value != _ControlState) && _ControlState == ControlState.ECS_ControlRain) {
        Singleton<UIManager>.Instance.GetUIController<UIFunctionButton>(UITAG.FunctionButton).CloseWatering();
      }

      switch (value) {
        case ControlState.ECS_ControlMeteor:
          Singleton<AnalyticsManager>.Instance.gaV4.LogScreen("Meteor");
          break;
        case ControlState.ECS_ControlRain:
          Singleton<AnalyticsManager>.Instance.gaV4.LogScreen("MapRain");
          break;
        case ControlState.ECS_CoverNormalUI:
          break;
        case ControlState.ECS_None:
          Singleton<AnalyticsManager>.Instance.gaV4.LogScreen("Map");
          break;
        case ControlState.ECS_Snapshot:
          break;
        case ControlState.EGS_Opening:
          Singleton<AnalyticsManager>.Instance.gaV4.LogScreen("Opening");
          break;
        default:
          break;
      }

      _ControlState = value;
    }
  }

  public void CloudDataSignIn() {
    Social.localUser.Authenticate((bool success) => {
      LoadData(success);
    });
  }

  /////// LoadData
  public void LoadData(bool success) {
    if (success && _CurrentGameState == GameState.EGS_Auth) {
      CurrentAutoSave = true;
      Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(
        Singleton<TableManager>.Instance._LocalizationTextTable[2086].textDic[Singleton<Player>.Instance._CurrentLanguage],
        loadFromCloudYesAction, loadFromCloudNoAction);
    }
    else if (!success && _CurrentGameState == GameState.EGS_Auth) {
      CurrentAutoSave = false;
      failProcess();
    }
    else if (SaveSystem.IsRecorded() && !success) {
      CurrentAutoSave = false;
    }
  }

  private void ResolveConflict(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData) {
    resolver.ChooseMetadata(unmerged);
  }

  private void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {
    if (status == SavedGameRequestStatus.Success) {
      ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnSavedGameDataRead);
    }
    else {
      failProcess();
    }
  }

  private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] savedData) {
    cloudLoadDone = true;
    if (SaveSystem.IsRecorded()) {
      isFromCloud = false;
    }
    else if (status == SavedGameRequestStatus.Success) {
      if (savedData.Length == 0) {
        isFromCloud = false;
        return;
      }
      cloudSaveData = Encoding.ASCII.GetString(savedData);
      isFromCloud = true;

    }
    else {
      failProcess();
    }
  }

  public void loadFromCloudYesAction() {
    if (Social.localUser.authenticated) {
      ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithManualConflictResolution(
            Singleton<GlobalDefine>.Instance.CloudSaveFileName, DataSource.ReadCacheOrNetwork,
            true, ResolveConflict, OnSavedGameOpened);
    }
    else
      failProcess();

  }

  public void loadFromCloudNoAction() {
    isFromCloud = false;
    Singleton<UIManager>.Instance.closeLoadingMask();
    CurrentGameState = GameState.EGS_Opening;
  }

  private void failProcess() {
    cloudLoadDone = true;
    isFromCloud = false;
  }
  /////// LoadData

  public void CheckLogin() {
    if (Singleton<Player>.Instance._playerData.lastLoginTime == new DateTime()) {
      Singleton<Player>.Instance._playerData.continousLoginDays = 1;
    }
    else if (Singleton<Player>.Instance._playerData.lastLoginTime.Date.AddDays(1.0) == DateTime.Now.Date) {
      Singleton<Player>.Instance._playerData.continousLoginDays++;
    }
    else if (Singleton<Player>.Instance._playerData.lastLoginTime.Date == DateTime.Now.Date) {

    }
    else {
      Singleton<Player>.Instance._playerData.continousLoginDays = 1;
    }

    Singleton<Player>.Instance._playerData.lastLoginTime = DateTime.Now;

    if (Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.Public_Servant] < Singleton<Player>.Instance._playerData.continousLoginDays) {
      Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.Public_Servant] = Singleton<Player>.Instance._playerData.continousLoginDays;
      Singleton<Player>.Instance.achievementChecker(AchievementCounter.Public_Servant);
    }
  }

  public bool GetNetworkState() {
#if UNITY_ANDROID && !UNITY_EDITOR
    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

    bool isConnected = currentActivity.Call<bool>("GetNetworkState");
    return isConnected;
#endif
    return true;

  }

  public void CheckAutoLoginFlow() {
    if (PlayerPrefs.HasKey(Singleton<GlobalDefine>.Instance.AndroidResignString)) {
      if (CurrentAutoSave) {
        Debug.Log("Has auto login key in auth, get network state and auto save :　" + CurrentAutoSave);
        bool netState = GetNetworkState();
        if (netState) {
          Debug.Log("Return network true");
          CloudDataSignIn();
        }
        else {
          Debug.Log("Return network false");
          failProcess();
        }
      }
      else {
        Debug.Log("Current auto save state : " + CurrentAutoSave + " , go fail process");
        failProcess();
      }

    }
    else {
      Debug.Log("Don't have key , new player :");
      bool netState = GetNetworkState();
      if (netState) {
        Debug.Log("Return network true");
        CloudDataSignIn();
      }
      else {
        Debug.Log("Return network false");
        failProcess();
      }
    }
  }
  public void setAndOpenDailyRewards() {
    int today = (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);
    if (today == Singleton<Player>.Instance._playerData.LastGetloginRewardDay)
      return;
    if (IsJustEndNewbie)
      return;

    Singleton<Player>.Instance._playerData.LastGetloginRewardDay = today;
    Singleton<Player>.Instance._playerData.IsGetLoginRewards = false;
    Singleton<Player>.Instance._playerData.LoginRewardsDays++;

    Singleton<MonsterViewManager>.Instance.SetMonsterTouchColliderEnable(false);
    Singleton<UIManager>.Instance.CloseCurrentOpenedUIStack();
    UIDailyRewards dailyRewards = Singleton<UIManager>.Instance.GetUIController<UIDailyRewards>(UITAG.DailyRewards);
    dailyRewards.OpenUI();
  }

  public void CheckCreateEventManager() {
    if (Singleton<GlobalDefine>.Instance.IsDuringXmasCampaigh()) {
      GameObject EventManagerObj = Resources.Load<GameObject>(Singleton<GlobalDefine>.Instance.EventManagerPrefabPath + "XmasEventManager");
      GameObject EventManagerPrefab = GameObject.Instantiate(EventManagerObj);
    }
    if (Singleton<GlobalDefine>.Instance.IsDuringPrideCampaign()) {
      shootingStar = new ShootingStarController();
    }
  }

  public void AfterOpening() {
    OpeningObject.GetComponent<OpeningManager>().DestroyOpening();
    OpeningObject = null;
    Singleton<CloudManager>.Instance.SetFaceVisible(false);
    Singleton<CloudManager>.Instance.MoveTo(new Vector3(2.67f, 3.05f, -10), 16, true);
    Singleton<UIManager>.Instance.GetUIController<UIFunctionButton>(UITAG.FunctionButton).OpenUI();
    Singleton<UIManager>.Instance.GetUIController<UILeftFunctionButton>(UITAG.LeftfunctionButton).ClockLayout.SetActive(true);
    Singleton<UIManager>.Instance.GetUIController<UIHomeScreen>(UITAG.HomeScreen).SetMenuVisible(true);
    Singleton<UIManager>.Instance.GetUIController<UIHomeScreen>(UITAG.HomeScreen).OpenUI();
    Singleton<UIManager>.Instance.HideHomeScreen(false, false, false);
    Singleton<UIManager>.Instance.GetUIController<UIInformation>(UITAG.UIInformation).OpenUI();
    Singleton<UIManager>.Instance.RemoveSkipButton();
  }

  public void AfterTutorialInfomation() {
    int versionCode = Singleton<Player>.Instance.GetVersionCode();
    String versionNumber = Application.version;
    Singleton<Player>.Instance._playerData.LastVersionCode = versionCode;
    Singleton<Player>.Instance._playerData.LastVersion = versionNumber;
    Singleton<CloudManager>.Instance.SetEmotion(CloudEmotion.Normal);
    Singleton<CloudManager>.Instance.SetFaceVisible(true);
    Singleton<GameController>.Instance.setAndOpenDailyRewards();
    CurrentGameState = GameState.EGS_Gameplay;
  }

}
