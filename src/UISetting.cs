/*
 * Drives the settings panel. OpenUI first calls init, which sets each switch sprite from the saved
 * player flags, writes the version and the language name, refreshes the labels' text fitting and
 * sets the auto-save switch. Each sound or notification switch flips its flag in player data,
 * updates its sprite, saves the record and logs an analytics event. Cloud save goes through
 * CheckLogin, which checks the network and the Play Games sign-in and then starts a sign-in or
 * sets the network warning icon. SetWarningIcon keeps that icon hidden whenever auto-save is off.
 */
using GooglePlayGames;

using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class UISetting : BasicUIController
{
	/// <summary>
	/// The two sprites every switch image alternates between; swapImage picks one from a bool.
	/// </summary>
	public Sprite switchOn;
	public Sprite switchOff;
	public Text musicLabel;
	public Image musicSwitch;
	public Text seLabel;
	public Image seSwitch;
	public Text informLabel;
	public Image informSwitch;
	public Text languageLabel;
	public Text currentLanguage;
	public Text versionLabel;
	public Text versionText;
	public Text aboutUs;
	public Text googlePlay;
	public Text title;
	public Text cloudSaveTitle;
	public Text GameInfo;
	public GameObject networkWarning;
	/// <summary>
	/// Switch image for the auto-save setting held in GameController.CurrentAutoSave.
	/// </summary>
	public Image AutoLoggin;
    public GameObject demo;

    public void init()
	{
		musicSwitch.sprite = Singleton<Player>.Instance._playerData.isMusicOn ? switchOn : switchOff;

		seSwitch.sprite = Singleton<Player>.Instance._playerData.isSEOn ? switchOn : switchOff;

		informSwitch.sprite = Singleton<Player>.Instance._playerData.isInformOn ? switchOn : switchOff;

        versionText.text =  Application.version + "";

        currentLanguage.text = languageText();

        title.gameObject.GetComponent<TextAdjustment>().ReEnable();
        musicLabel.gameObject.GetComponent<TextAdjustment>().ReEnable();
        seLabel.gameObject.GetComponent<TextAdjustment>().ReEnable();
        informLabel.gameObject.GetComponent<TextAdjustment>().ReEnable();
        languageLabel.gameObject.GetComponent<TextAdjustment>().ReEnable();
        versionLabel.gameObject.GetComponent<TextAdjustment>().ReEnable();
        aboutUs.gameObject.GetComponent<TextAdjustment>().ReEnable();
        GameInfo.gameObject.GetComponent<TextAdjustment>().ReEnable();

        cloudSaveTitle.text = Singleton<TableManager>.Instance._LocalizationTextTable[2041].textDic[Singleton<Player>.Instance._CurrentLanguage];
        googlePlay.text = "Google Play";
        // With auto-save on, CheckLogin(false) only updates the warning icon, so merely opening
        // the panel never starts a sign-in.
        if (Singleton<GameController>.Instance.CurrentAutoSave)
        {
            swapImage(true, AutoLoggin);
            CheckLogin(false);
        }
        else
        {
            SetWarningIcon(false);
            swapImage(false, AutoLoggin);
        }
    }

	public void swapImage(bool isTrue,Image target)
	{
		target.sprite = isTrue ? switchOn : switchOff;
	}

	public string languageText()
	{
        string text = string.Empty;
        switch(Singleton<Player>.Instance._CurrentLanguage)
        {
            // Each language is named in its own script, and Chinese maps to the Traditional label.
            // A language not listed here leaves the label blank.
            case SystemLanguage.Chinese: text = "繁體中文"; break;
            case SystemLanguage.English: text = "English"; break;
            case SystemLanguage.ChineseSimplified: text = "簡体中文"; break;
            case SystemLanguage.Japanese: text = "日本語"; break;
            case SystemLanguage.Korean: text = "한국어"; break;
            case SystemLanguage.German: text = "Deutsch"; break;
            case SystemLanguage.French: text = "Français"; break;
            case SystemLanguage.Russian: text = "Русский"; break;
            case SystemLanguage.Spanish: text = "Español"; break;
            default: break;
        }
        return text;
	}

	public override bool OpenUI()
	{
        // init runs before base.OpenUI, so the panel opens showing current values.
        init();
        base.OpenUI();
        return true;
	}

	public override bool CloseUI()
	{
		base.CloseUI();
		return true;
	}

	public void onClickChangeLang()
	{
        Singleton<UIManager>.Instance.GetUIController<LanguageSelect>(UITAG.LanguageSelect).OpenUI();
	}

	public void onClickAboutUs()
	{

        string language = string.Empty;

        // Chinese and ChineseSimplified keep the page's default language; every other language
        // adds the English parameter.
        if (Singleton<Player>.Instance._playerData.currentLanguage == SystemLanguage.Chinese ||
            Singleton<Player>.Instance._playerData.currentLanguage == SystemLanguage.ChineseSimplified)
        {
         
        }
        else
        {
            language = "&l=en";
        }
        Application.OpenURL("http://www.studio.example/presskit/sheet.php?p=desertopia" + language);
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Setting, "Click About Us", string.Empty);
    }

	public void onClickGooglePlay()
	{
        Application.OpenURL("market://details?id=com.example.desertopia");
		// The label is reset to the same fixed text and then sent as the analytics value.
		googlePlay.text = "Google Play";
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Setting, "Click Store", googlePlay.text);
    }

	public void onClickFacebook()
	{
        Application.OpenURL("fb://page/FACEBOOK_PAGE_ID");
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Setting, "Click Facebook", string.Empty);
    }

	public void onClickInstagram()
	{
        Application.OpenURL("instagram://user?username=examplestudio");
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Setting, "Click Instagram", string.Empty);
    }

	public void onClickMusicSwitch()
	{
		// The flag flips first, so the sprite, the AudioManager call, the saved record and the
		// logged value all use the new setting.
		Singleton<Player>.Instance._playerData.isMusicOn = !Singleton<Player>.Instance._playerData.isMusicOn;
		swapImage(Singleton<Player>.Instance._playerData.isMusicOn , musicSwitch);
        Singleton<AudioManager>.Instance.musicManagement(Singleton<Player>.Instance._playerData.isMusicOn);
        Singleton<Player>.Instance.SaveRecord();
        Singleton<EventViewManager>.Instance.UpdateSoundEnable();
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Setting, "Switch Music", Singleton<Player>.Instance._playerData.isMusicOn.ToString());
    }

	public void onClickSESwitch()
	{
		Singleton<Player>.Instance._playerData.isSEOn = !Singleton<Player>.Instance._playerData.isSEOn;
		// Unlike the music switch, no AudioManager call is made; EventViewManager is told of the
		// change.
		swapImage(Singleton<Player>.Instance._playerData.isSEOn, seSwitch);
        Singleton<Player>.Instance.SaveRecord();
        Singleton<EventViewManager>.Instance.UpdateSoundEnable();
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Setting, "Switch SE", Singleton<Player>.Instance._playerData.isSEOn.ToString());
    }

	public void onClickInformSwitch()
	{
		Singleton<Player>.Instance._playerData.isInformOn = !Singleton<Player>.Instance._playerData.isInformOn;
		swapImage(Singleton<Player>.Instance._playerData.isInformOn, informSwitch);
        Singleton<Player>.Instance.SaveRecord();
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Setting, "Switch Push", Singleton<Player>.Instance._playerData.isInformOn.ToString());
    }

	public void OnClickSavingSwitch()
	{
		// The sprite is set from the negated value before the flip, so it shows the new setting.
		// Turning auto-save on attempts a real sign-in through CloudSave; turning it off hides the
		// warning.
		swapImage(!Singleton<GameController>.Instance.CurrentAutoSave, AutoLoggin);
		Singleton<GameController>.Instance.CurrentAutoSave = !Singleton<GameController>.Instance.CurrentAutoSave;
		if (Singleton<GameController>.Instance.CurrentAutoSave) CloudSave();
		else SetWarningIcon(false);
	}

    public void OnClickGameInfo()
    {
        // The open UI stack is closed first, so the information screen does not open on top of
        // this panel.
        Singleton<UIManager>.Instance.CloseCurrentOpenedUIStack();
        Singleton<UIManager>.Instance.GetUIController<UIInformation>(UITAG.UIInformation).OpenUI();
    }

    public void onClickCredits()
    {
        Singleton<UIManager>.Instance.GetUIController<UICredits>(UITAG.Credits).OpenUI();
    }

    public void onClickClose()
	{
		CloseUI();
	}

    public enum SaveState
    { 
        Save,
        Saveing,
        Success,
        Fail
    }

    public void CloudSave()
    {
        CheckLogin(true);
    }

    public void ReSignInGooglePlay()
    {
        // Authenticate reports through its callback; the lambda forwards the result, and reason is
        // not used further.
        Social.localUser.Authenticate((bool success, string reason) =>
        {
           
			ResignInCallback(success, reason);
        });
    }

	public void ResignInCallback(bool success, string reason)
	{
		// Success hides the warning and saves the record at once. Failure shows the warning unless
		// auto-save has been switched off meanwhile, which SetWarningIcon checks.
		if (success)
		{
			SetWarningIcon(false);
            Singleton<Player>.Instance.SaveRecord();
        }
        else
        {
                SetWarningIcon(true);
        }
	}

	public void SetWarningIcon(bool isShow)
	{
		// The auto-save check comes first, so no caller can show the warning while auto-save is
		// off.
		if(Singleton<GameController>.Instance.CurrentAutoSave == false)
		{
			networkWarning.SetActive(false);
			return;
		}
		networkWarning.SetActive(isShow);
	}

	public void CheckLogin(bool isRealLogin)
	{
		// Three outcomes: no network shows the warning, and a signed-in Play Games user hides it.
		// With a network but no sign-in, it starts a sign-in when isRealLogin is true and
		// otherwise only shows the warning.
		bool isConnect = Singleton<GameController>.Instance.GetNetworkState();

        if (isConnect)
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                if (isRealLogin)
                {
                    ReSignInGooglePlay();
                }
                else
                {
                    SetWarningIcon(true);
                }
            }
            else
            {
                SetWarningIcon(false);
            }
        }
        else
        {
            SetWarningIcon(true);
        }
		
		
	}
}
