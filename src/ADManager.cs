/*
 * Shows rewarded video ads from Google AdMob or Unity Ads after taking the player through a chain
 * of Android permission requests. playAD starts the chain, and AskForPermission passes each
 * request to a static Java method. The Java side answers through MessageFromJava, and the shared
 * state field decides the next step until PlayAfterPermission shows an ad. A finished ad from
 * either network runs the callback stored by setFinishCallback and raises adWatchCount. Once that
 * count reaches five, playAD offers the storage-permission path a single time, which is remembered
 * in PlayerPrefs. After an AdMob ad closes, Update loads the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fabric.Crashlytics;
using GoogleMobileAds.Api;

/// <summary>
/// The int values are what AskForPermission sends to the Java side. MessageFromJava moves from
/// Internet to AccessNetwork, and from WriteExternalStorage to ReadExternalStorage.
/// </summary>
public enum GrantState
{
    Internet = 1,
    AccessNetwork = 2,
    WriteExternalStorage = 3,
    ReadExternalStorage = 4
}

public class ADManager : Singleton<ADManager> 
{
    /// <summary>
    /// PlayerPrefs key that holds 1 once the extra-permission popup has been shown, and 0
    /// otherwise.
    /// </summary>
    string PermissionAskVariableString = "ADPermission";

    /// <summary>
    /// Picks which network PlayAfterPermission tries first: AdMob on even values and Unity Ads on
    /// odd values.
    /// </summary>
    int count = 0;
    string adUnitId;
    string UnityGameID;
    string placementId;
    System.Action FinishCallback;
    RewardBasedVideoAd googleAdInstance;
    /// <summary>
    /// Counts consecutive calls that found no ad ready; any shown ad resets it to 0.
    /// </summary>
    int warnCount;
    /// <summary>
    /// Kept only in this field, unlike the permission flag, which is stored in PlayerPrefs.
    /// </summary>
    int adWatchCount = 0;

    /// <summary>
    /// Set by the AdMob close event and consumed by Update.
    /// </summary>
    bool isReload = false;

    /// <summary>
    /// A missing key is written as 0 and read as false; only a stored 1 reads as true.
    /// </summary>
    public bool IsAskForPermission
    {
        get
        {
            if (!PlayerPrefs.HasKey(PermissionAskVariableString))
            {
                PlayerPrefs.SetInt(PermissionAskVariableString, 0);
                return false;
            }
            if (PlayerPrefs.GetInt(PermissionAskVariableString) == 1)
                return true;
            return false;
        }
        set
        {
            if (value)
                PlayerPrefs.SetInt(PermissionAskVariableString, 1);
            else
                PlayerPrefs.SetInt(PermissionAskVariableString, 0);
        }
    }

    /// <summary>
    /// Reports AdMob readiness only, not Unity Ads, and is false whenever GameController reports no
    /// network.
    /// </summary>
    public bool isAdReady
    {
        get
        {
            if (!Singleton<GameController>.Instance.GetNetworkState())
            {
                return false;
            }
            else
            {
                if (googleAdInstance.IsLoaded())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }

    UnityEngine.Advertisements.ShowOptions options;

    // Use this for initialization
    void Start()
    {
        prepareData();

        googleAdInstance = RewardBasedVideoAd.Instance;

        AdRequest request = new AdRequest.Builder().Build();

        // The handlers are attached before LoadAd so that the load result of this first request
        // reaches onLoadAD or onLoadFail.
        googleAdInstance.OnAdRewarded += onFinishAD;
        googleAdInstance.OnAdLoaded += onLoadAD;
        googleAdInstance.OnAdFailedToLoad += onLoadFail;
        googleAdInstance.OnAdClosed += onAdClose;

        googleAdInstance.LoadAd(request, adUnitId);

        UnityEngine.Advertisements.Advertisement.Initialize(UnityGameID, false);

        options = new UnityEngine.Advertisements.ShowOptions();
        // Routes every Unity Ads show result to HandleSUnityAdsResult.
        options.resultCallback = HandleSUnityAdsResult;
    }

    /// <summary>
    /// The permission step the chain is on; MessageFromJava reads it to interpret each reply.
    /// </summary>
    GrantState state = GrantState.Internet;

    public void playAD()
    {
        // Reset on every call, so each play restarts the chain at the first step.
        state = GrantState.Internet;
        Debug.Log("adWatchCount = " + adWatchCount + ", IsAskForPermission = " + IsAskForPermission);
        // check asking extra permission
        if (adWatchCount >= 5 && !IsAskForPermission)
        {
            Debug.Log("if in -> adWatchCount = " + adWatchCount + ", IsAskForPermission = " + IsAskForPermission);
            // The popup is handed AskExtraPermission and PlayAfterPermission as its two actions.
            Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp)
                .show(Singleton<TableManager>.Instance._LocalizationTextTable[2049].textDic[Singleton<Player>.Instance._CurrentLanguage], AskExtraPermission, PlayAfterPermission, true, false, true);
            // Set right after the popup opens, so the popup never appears again, whichever action
            // the player picks.
            IsAskForPermission = true;
        }
        else
        {
            Debug.Log("else in -> adWatchCount = " + adWatchCount + ", IsAskForPermission = " + IsAskForPermission);
            AskForPermission(GrantState.Internet);
        }
    }

    public void AskExtraPermission()
    {
        state = GrantState.WriteExternalStorage;
        // The state is set before the request, so the Java reply is read as the write-storage
        // step.
        AskForPermission(GrantState.WriteExternalStorage);
    }

    public void PlayAfterPermission()
    {
        // Example: with count 0, AdMob is tried first and Unity Ads is the fallback; with count 1,
        // the order is reversed. If neither network is ready, a warning is shown instead.
        if (count % 2 == 0)
        {
            if (googleAdInstance.IsLoaded())
            {
                googleAdInstance.Show();
                warnCount = 0;
            }
            else
            {
                if (UnityEngine.Advertisements.Advertisement.IsReady())
                {
                    UnityEngine.Advertisements.Advertisement.Show(placementId, options);
                    warnCount = 0;
                }
                else
                {
                    StartCoroutine(OpenInternetWarn());
                    // The increment runs before the coroutine checks the count, because the
                    // coroutine waits 0.1 s first. So the first failure is read as 1, and the
                    // fourth consecutive failure as 4, which switches to the other message.
                    warnCount++;
                }
            }
        }
        else
        {
            if (UnityEngine.Advertisements.Advertisement.IsReady())
            {
                UnityEngine.Advertisements.Advertisement.Show(placementId, options);
                warnCount = 0;
            }
            else if (googleAdInstance.IsLoaded())
            { 
                googleAdInstance.Show();
                warnCount = 0;
            }
            else
            {
                StartCoroutine(OpenInternetWarn());
                warnCount++;
            }
        }

        // Advances on every call, even when no ad could be shown.
        count++;

        // The Trader achievement counter rises on every call, whether or not an ad was shown.
        Singleton<Player>.Instance._playerData.AchievementCounter[(int)AchievementCounter.Trader]++;
        Singleton<Player>.Instance.achievementChecker(AchievementCounter.Trader);
    }

    /// <summary>
    /// Only one callback is held; a new call replaces the previous one.
    /// </summary>
    public void setFinishCallback(System.Action callback)
    {
        FinishCallback = callback;
    }

    void prepareData()
    {
        adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
        UnityGameID = "YOUR_UNITY_ADS_GAME_ID";
        placementId = "rewardedVideo";
    }

    public void onFinishAD(System.Object sender, Reward args)
    {
        if (FinishCallback != null)
            FinishCallback();

        // The callback runs before adWatchCount is raised.
        adWatchCount++;
    }

    public void onLoadAD(System.Object sernder, System.EventArgs args)
    {
        Debug.Log("AD Load : " + sernder.ToString() + " , " + args.ToString() + " , " + googleAdInstance.MediationAdapterClassName());
    }

    public void onLoadFail(System.Object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("ADMob load ad fail , reason : " + args.Message + " , " + googleAdInstance.MediationAdapterClassName());
        // The failure is also sent to Crashlytics.
        Crashlytics.Log("ADmob load Ad fail : " + args.Message);
    }

    public void onAdClose(System.Object sender, System.EventArgs args)
    {
        isReload = true;
    }

    void HandleSUnityAdsResult(UnityEngine.Advertisements.ShowResult result)
    {
        // Only Finished rewards the player; Skipped and Failed are just logged.
        if (result == UnityEngine.Advertisements.ShowResult.Finished)
        {
            if (FinishCallback != null)
                FinishCallback();

            adWatchCount++;
        }
        else if (result == UnityEngine.Advertisements.ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == UnityEngine.Advertisements.ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");

        }
    }

    // Update is called once per frame
    void Update()
    {
        // Loads one fresh AdMob ad for each close, then clears the flag.
        if (isReload)
        {
            Debug.Log("Load Start");
            AdRequest request = new AdRequest.Builder().Build();
            googleAdInstance.LoadAd(request, adUnitId);
            Debug.Log("Load End : " + adUnitId);
            isReload = false;
        }
    }

    IEnumerator OpenInternetWarn()
    {
        yield return new WaitForSeconds(0.1f);
        // A warnCount of 0 to 3 shows text 2088; 4 or more shows text 2089.
        if (warnCount < 4)
        {
            TextPopUp ui = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            ui.OpenUI();
            ui.show(Singleton<TableManager>.Instance._LocalizationTextTable[2088].textDic[Singleton<Player>.Instance._CurrentLanguage], null, null, true, true, true);
        }
        else
        {
            TextPopUp ui = Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp);
            ui.OpenUI();
            ui.show(Singleton<TableManager>.Instance._LocalizationTextTable[2089].textDic[Singleton<Player>.Instance._CurrentLanguage], null, null, true, true, true);
        }
    }

    public void MessageFromJava(string message)
    {
        Debug.Log("Message from java : " + message+" , "+state.ToString());

        // Only the reply "0" moves the chain on. Example: in Internet, "0" sets AccessNetwork and
        // asks again; a second "0" shows an ad. Any other reply ends the chain without an ad and
        // leaves state unchanged.
        switch (state)
        {
            case GrantState.Internet:
                if(message == "0")
                {
                    state = GrantState.AccessNetwork;
                    AskForPermission(state);
                }
                break;
            case GrantState.AccessNetwork:
                if (message == "0")
                {
                    PlayAfterPermission();
                }
                break;
            case GrantState.WriteExternalStorage:
                if(message == "0")
                {
                    state = GrantState.ReadExternalStorage;
                    Debug.Log("After Grant write : " + state.ToString());
                    AskForPermission(state);
                }
                break;
            case GrantState.ReadExternalStorage:
                if (message == "0")
                {
                    PlayAfterPermission();
                }
                break;
        }
    }

    public void AskForPermission(GrantState stateNum)
    {
        Debug.Log("Ask for permission : " + (int)stateNum);
        // Calls the static Java method through JNI; the using block disposes the class reference
        // afterwards.
        using (AndroidJavaClass javaClass = new AndroidJavaClass("com.lanratra.MainActivity"))
        {
            javaClass.CallStatic("SetPermission", (int)stateNum);
        }
    }
}
