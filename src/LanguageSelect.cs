using System;
using UnityEngine;

/// <summary>
/// The language list. Choosing one shows every text in that language's column and saves it.
/// </summary>
public class LanguageSelect : BasicUIController
{
    // The order is stored in ParamTank.LanguageID, so new languages go at the end.
    public enum langType
    {
        Chinese,
        English,
        ChineseSimplified,
        Japanese,
        Korean,
        German,
        French,
        Russian,
        Spanish,
    }

    public void OnClickLanguage(int language)
    {
        Player player = Singleton<Player>.Instance;
        player._playerData.currentLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), ((langType)language).ToString());
        foreach (TextAdjustment text in FindObjectsOfType<TextAdjustment>())
        {
            text.ReEnable();
        }
        UISetting setting = Singleton<UIManager>.Instance.GetUIController<UISetting>(UITAG.Setting);
        if (setting.gameObject.activeSelf)
            setting.init();
        player.SaveRecord();
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Setting, "Language", player._playerData.currentLanguage.ToString());
        CloseUI();
    }

    public void OnClickClose()
    {
        CloseUI();
    }
}
