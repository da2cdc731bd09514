/*
 * Runs the monster field guide screen. On first Start it builds one clickable icon per monster
 * table entry, laid out twelve to a page, and gives the player an Undiscover record for any
 * monster they have none for. Each OpenUI clears the detail panel and refreshes every icon's state
 * from the player's records. Clicking an icon fills the detail panel through setInfoPanelByID,
 * which also remembers the monster for the album and reload calls. GroupShot captures a render
 * texture to a PNG and hands its path to the Android activity's share method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class UIIllustration : BasicUIController
{
	public UIPageView pageview;
	public GameObject IllustrationIconObject;
	public Text TitleText;
	private bool isInit = false;
	/// <summary>
	/// Page size shared by Start's page count and layout and by SelectTarget's page lookup.
	/// </summary>
	private const int IconPerPage = 12;
	/// <summary>
	/// Monster last shown in the detail panel. It stays 0 until setInfoPanelByID runs, and
	/// onClickUIAlbum and reloadPic read it.
	/// </summary>
	private int currentInfoMonster;
	/// <summary>
	/// Icon objects keyed by monster id. It is filled once in Start, and UpdateIcons walks it.
	/// </summary>
	private Dictionary<int, GameObject> _icons = new Dictionary<int, GameObject>();

	private void Start()
	{
		TableManager tm = TableManager.Instance;
		// isInit keeps the icons from being built twice, because later refreshes go through OpenUI
		// and UpdateIcons.
		if (!isInit)
		{
			int totalMonster = tm.GetMonsterTableSize();
			// This is a ceiling division. For example, 30 monsters at 12 per page gives 2 full
			// pages plus a remainder of 6, so 3 pages.
			int totalPage = totalMonster / IconPerPage;
			if (totalMonster % IconPerPage != 0)
			{
				totalPage++;
			}
			pageview.SetMaxPage(totalPage);
			// i is the running position in table order, so entries 0 to 11 land on page 1, 12 to
			// 23 on page 2, and so on.
			int i = 0;
			foreach (KeyValuePair<int, MonsterTableData> entry in tm._MonsterTable)
			{
				GameObject iconObject = null;
				if (!_icons.ContainsKey(entry.Value.id))
				{
					iconObject = Instantiate(IllustrationIconObject);
					pageview.AddItem(i / IconPerPage + 1, iconObject);
					Button iconButton = iconObject.GetComponent<Button>();
					// The lambda captures this iteration's entry, so each button reports its own
					// monster id.
					iconButton.onClick.AddListener(() => { IconClicked(entry.Value.id); });
					iconObject.GetComponent<UIIllustrationIcon>().SetMonsterByID(entry.Value.id);
					_icons.Add(entry.Value.id, iconObject);

				}
				else
				{
					iconObject = _icons[entry.Value.id];
				}
				if (Player.Instance.monsterIllustration.ContainsKey(entry.Value.id))
				{
					iconObject.GetComponent<UIIllustrationIcon>().SetMonsterState(Player.Instance.monsterIllustration[entry.Value.id].currentState);
				}
				else
				{
					// A missing record is created as Undiscover. It is stored under the table key
					// and read back by monster id, so the two must be equal.
					MonsterIllustrationData monsterIllustrationData = new MonsterIllustrationData(entry.Value, MonsterState.Undiscover, 0);
					Player.Instance.monsterIllustration.Add(entry.Key, monsterIllustrationData);
					iconObject.GetComponent<UIIllustrationIcon>().SetMonsterState(Player.Instance.monsterIllustration[entry.Value.id].currentState);
				}
				i++;
			}
			isInit = true;
		}
		
	}

	private void OnEnable()
	{
		TableManager tm = TableManager.Instance;
		
	}

	
	private float _StayTimer;
	/// <summary>
	/// Logs the screen, starts with the empty panel, syncs icon states and restarts the stay timer
	/// that onClickClose reports.
	/// </summary>
	public override bool OpenUI()
	{
		AnalyticsManager.Instance.gaV4.LogScreen("Field Guide");
		base.OpenUI();
		SetInfoEmpty();
		UpdateIcons();
		_StayTimer = 0;
		return true;
	}

	private void Update()
	{
		// Counts only while this component updates, so the reported time is time spent with the
		// guide running.
		_StayTimer += Time.deltaTime;
	}

	public void IconClicked(int monID)
	{
		setInfoPanelByID(monID);
	}

	public void onClickClose()
	{
		// The stay time is truncated to whole seconds, for example 12.8 s is logged as 12.
		AnalyticsManager.Instance.LogTimingEvent(AnalyticsEventCategory.FieldGuide.ToString(), (long)_StayTimer, "InFieldGuide", string.Empty);
		// The flag is cleared before daily rewards open, so that follow-up happens only once.
		if (GameController.Instance.IsJustEndNewbie)
		{
			GameController.Instance.IsJustEndNewbie = false;
			GameController.Instance.setAndOpenDailyRewards();
		}
		base.CloseUI();
	}

	public void UpdateIcons()
	{
		foreach (KeyValuePair<int, GameObject> entry in _icons)
		{
			// Indexes the player's records by every icon id, which relies on Start having created
			// a record for each.
			entry.Value.GetComponent<UIIllustrationIcon>().SetMonsterState(Player.Instance.monsterIllustration[entry.Key].currentState);
		}
	}

	public Image Picture;
	public Text Number;
	public Text Name;
	public GameObject Seaside;  
	public GameObject Grassland;
	public GameObject HighGrassland;
	public GameObject Bush;
	public GameObject SmallForest;
	public GameObject Forest;  
	public GameObject RainForest;
	public GameObject Snow;  
	public GameObject Rock;  
	public GameObject Desert;  
	public GameObject Lake;  
	public GameObject Special;
	
	public GameObject Ice;
	public GameObject Savanna3;
	public GameObject Savanna7;
	public GameObject Oasis;
	public GameObject SacredForest3;
	public GameObject SacredForest7;
	public GameObject Waterfall;
	public GameObject Volcano;
	public GameObject Swamp;

	public Text Height;
	public Text Food;

	public GameObject infoPanel;
	public GameObject PicturePanel;
	public GameObject EmptyPicturePanel;
	public GameObject EmptyPanel;
	public Animator InfoPanelAnimator;

	/// <summary>
	/// Unknown ids are ignored. Picture and name are revealed only for Discover or Extinct states;
	/// other states get the empty picture panel and a blank name. Height, food and habitat markers
	/// are shown in every state.
	/// </summary>
	public void setInfoPanelByID(int id)
	{
		MonsterTableData targetData = TableManager.Instance.GetMonsterTableByID(id);
		if (targetData == null)
		{
			return;
		}
		bool isAppear = false;
		if (Player.Instance.monsterIllustration[id].currentState != MonsterState.Discover
			&& Player.Instance.monsterIllustration[id].currentState != MonsterState.Extinct)
		{
			isAppear = false;
		}
		else
		{
			isAppear = true;
		}

		infoPanel.SetActive(true);
		PicturePanel.SetActive(isAppear);
		EmptyPicturePanel.SetActive(!isAppear);
		EmptyPanel.SetActive(false);
		
		string picNum = targetData.id.ToString();
		if (isAppear)
		{
			Picture.sprite = loadSprite(id);
		}

		// Two-digit padding, so id 7 shows "# 07" and id 123 shows "# 123".
		Number.text = string.Format("{0} {1:00}", "#", id);
		if (isAppear)
		{
			// Monster names live in the localization table at 1000 plus the monster id, in the
			// player's current language.
			Name.text = TableManager.Instance._LocalizationTextTable[1000 + id].textDic[Player.Instance._CurrentLanguage];
		}
		else
		{
			Name.text = string.Empty;
		}
		Height.text = targetData.HeightLowerBound + "-" + targetData.HeightUpperBound;
		Food.text = string.Format("{0:00}", targetData.Food);
		// Each habitat marker is shown when any GroundCondition flag in its group is set. Most
		// groups are four consecutive indices; Lake, Snow and Rock test one index each, and
		// Special uses SpecialCondition instead. Count tallies the visible markers.
		int Count = 0;

		Seaside.SetActive(targetData.GroundCondition[4] || targetData.GroundCondition[5] || targetData.GroundCondition[6] || targetData.GroundCondition[7]);
		if (Seaside.activeSelf) Count++;

		Grassland.SetActive(targetData.GroundCondition[16] || targetData.GroundCondition[17] || targetData.GroundCondition[18] || targetData.GroundCondition[19]);
		if (Grassland.activeSelf) Count++;

		HighGrassland.SetActive(targetData.GroundCondition[20] || targetData.GroundCondition[21] || targetData.GroundCondition[22] || targetData.GroundCondition[23]);
		if (HighGrassland.activeSelf) Count++;

		Bush.SetActive(targetData.GroundCondition[24] || targetData.GroundCondition[25] || targetData.GroundCondition[26] || targetData.GroundCondition[27]);
		if (Bush.activeSelf) Count++;

		SmallForest.SetActive(targetData.GroundCondition[28] || targetData.GroundCondition[29] || targetData.GroundCondition[30] || targetData.GroundCondition[31]);
		if (SmallForest.activeSelf) Count++;

		Forest.SetActive(targetData.GroundCondition[32] || targetData.GroundCondition[33] || targetData.GroundCondition[34] || targetData.GroundCondition[35]);
		if (Forest.activeSelf) Count++;

		RainForest.SetActive(targetData.GroundCondition[12] || targetData.GroundCondition[13] || targetData.GroundCondition[14] || targetData.GroundCondition[15]);
		if (RainForest.activeSelf) Count++;

		Rock.SetActive(targetData.GroundCondition[37]);
		if (Rock.activeSelf) Count++;

		Snow.SetActive(targetData.GroundCondition[36]);
		if (Snow.activeSelf) Count++;

		Desert.SetActive(targetData.GroundCondition[8] || targetData.GroundCondition[9] || targetData.GroundCondition[10] || targetData.GroundCondition[11]);
		if (Desert.activeSelf) Count++;

		Lake.SetActive(targetData.GroundCondition[2]);
		if (Lake.activeSelf) Count++;

		Special.SetActive(targetData.SpecialCondition != 0);
		if (Special.activeSelf) Count++;

		Ice.SetActive(targetData.GroundCondition[38] || targetData.GroundCondition[39] || targetData.GroundCondition[40] || targetData.GroundCondition[41]);
		if (Ice.activeSelf) Count++;

		Savanna3.SetActive(targetData.GroundCondition[50] || targetData.GroundCondition[51] || targetData.GroundCondition[52] || targetData.GroundCondition[53]);
		if (Savanna3.activeSelf) Count++;

		Savanna7.SetActive(targetData.GroundCondition[54] || targetData.GroundCondition[55] || targetData.GroundCondition[56] || targetData.GroundCondition[57]);
		if (Savanna7.activeSelf) Count++;

		Oasis.SetActive(targetData.GroundCondition[62] || targetData.GroundCondition[63] || targetData.GroundCondition[64] || targetData.GroundCondition[65]);
		if (Oasis.activeSelf) Count++;

		SacredForest3.SetActive(targetData.GroundCondition[42] || targetData.GroundCondition[43] || targetData.GroundCondition[44] || targetData.GroundCondition[45]);
		if (SacredForest3.activeSelf) Count++;

		SacredForest7.SetActive(targetData.GroundCondition[46] || targetData.GroundCondition[47] || targetData.GroundCondition[48] || targetData.GroundCondition[49]);
		if (SacredForest7.activeSelf) Count++;

		Waterfall.SetActive(targetData.GroundCondition[66] || targetData.GroundCondition[67] || targetData.GroundCondition[68] || targetData.GroundCondition[69]);
		if (Waterfall.activeSelf) Count++;

		Volcano.SetActive(targetData.GroundCondition[70] || targetData.GroundCondition[71] || targetData.GroundCondition[72] || targetData.GroundCondition[73]);
		if (Volcano.activeSelf) Count++;

		Swamp.SetActive(targetData.GroundCondition[58] || targetData.GroundCondition[59] || targetData.GroundCondition[60] || targetData.GroundCondition[61]);
		if (Swamp.activeSelf) Count++;

		// Up to four markers keep the short panel layout. Five or more set the animator's Long
		// flag.
		if (Count <= 4)
		{
			InfoPanelAnimator.SetBool("Long", false);
		}
		else
		{
			InfoPanelAnimator.SetBool("Long", true);
		}
		currentInfoMonster = id;
	}

	public void SelectTarget(int ID)
	{
		if (_icons.ContainsKey(ID))
		{
			// For example, ID 13 gives (13 - 1) / 12 = 1 and ID 12 gives 0. Ids with no icon do
			// nothing.
			int index = (ID - 1) / IconPerPage;
			pageview.MoveToPage(index);
			setInfoPanelByID(ID);
		}
	}

	public void SetInfoEmpty()
	{
		infoPanel.SetActive(false);
		EmptyPanel.SetActive(true);
	}

	public void onClickUIAlbum()
	{
		UIAlbum ui= UIManager.Instance.GetUIController<UIAlbum>(UITAG.Album);
		// The album receives the monster id as a string.
		ui.setMonsterId(currentInfoMonster.ToString());
		ui.OpenUI();
		AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.FieldGuide, "ClickPhoto");
	}



	public void onClickCloseAlbum()
	{
		UIAlbum ui = UIManager.Instance.GetUIController<UIAlbum>(UITAG.Album);
		ui.CloseUI();
	}

	public void reloadPic()
	{
		Picture.sprite = loadSprite(currentInfoMonster);
	}

	/// <summary>
	/// Reads the cover photo from persistentDataPath/SnapShot/{id}_{coverIndex}.png, so id 5 with
	/// cover 2 reads "5_2.png". The 1x1 texture is resized by LoadImage to the image's size, and
	/// the sprite pivot is centred. If the file is absent it returns null, which callers assign as
	/// the sprite.
	/// </summary>
	public Sprite loadSprite(int id)
	{
		int index = Player.Instance.monsterIllustration[id].coverIndex;
		string filePath = Application.persistentDataPath + "/" + "SnapShot/" + id + "_" + index + ".png";
		Sprite cover = null;
		if (System.IO.File.Exists(filePath))
		{
			byte[] fileData = System.IO.File.ReadAllBytes(filePath);
			Texture2D tex = new Texture2D(1, 1);
			tex.LoadImage(fileData);
			cover = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			return cover;
		}
		else
		{
			return null;
		}
	}

	public GameObject GroupCameraPrefab;
	public GameObject GroupCameraObject;

	public RenderTexture GroupPicture;
	public Text shareButtonText;
	public void GroupShot()
	{
		AnalyticsManager.Instance.LogEvent(AnalyticsEventCategory.FieldGuide, "GroupPhoto");
		// The spawned camera is kept in GroupCameraObject so the coroutine can destroy it after
		// capture.
		GroupCameraObject = Instantiate(GroupCameraPrefab);
		StartCoroutine(GroupShotProcess());
	}

	public IEnumerator GroupShotProcess()
	{
		// The short wait and end-of-frame yield let the group camera finish rendering into
		// GroupPicture before its pixels are read.
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForEndOfFrame();
		Texture2D tex = GetRTPixels(GroupPicture);
		byte[] bytes = tex.EncodeToPNG();

		GameObject.Destroy(tex);

		// The SnapShot folder is created if needed, and each group shot overwrites the same
		// temp.png.
		string path = Application.persistentDataPath + "/" + "SnapShot/";
		DirectoryInfo dInfo = new DirectoryInfo(path);
		if (!dInfo.Exists)
		{
			dInfo.Create();
		}
		File.WriteAllBytes(path + "temp" + ".png", tex.EncodeToPNG());
		string currentImagePath = path + "temp" + ".png";

		yield return new WaitForSeconds(0.2f);
		if (GroupCameraObject != null)
		{
			Destroy(GroupCameraObject);
			GroupCameraObject = null;
		}
		if (System.IO.File.Exists(currentImagePath))
		{
			// Calls a share method on the current Unity Android activity with the file path. The
			// Anchorperson achievement counter is raised only when the file exists.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("share", currentImagePath);
			Player.Instance._playerData.AchievementCounter[(int)AchievementCounter.Anchorperson]++;
			Player.Instance.achievementChecker(AchievementCounter.Anchorperson);
		}
		else
		{
			Debug.Log("File not exist");
		}
	}

	/// <summary>
	/// ReadPixels copies from whichever render texture is active, so rt is activated for the read
	/// and the previous target restored. The caller owns the returned texture.
	/// </summary>
	public static Texture2D GetRTPixels(RenderTexture rt)
	{
		// Remember currently active render texture
		RenderTexture currentActiveRT = RenderTexture.active;

		// Set the supplied RenderTexture as the active one
		RenderTexture.active = rt;

		// Create a new Texture2D and read the RenderTexture image into it
		Texture2D tex = new Texture2D(rt.width, rt.height);
		tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
		tex.Apply();

		// Restore previously active render texture
		RenderTexture.active = currentActiveRT;
		return tex;
	}
}
