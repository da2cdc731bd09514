/*
 * A panel showing localized title and body text, taken from rows 2143 and 2144 in the player's
 * current language.
 */
using UnityEngine;
using UnityEngine.UI;

public class XmasAnnoucement : BasicUIController {

    public Text title;
    public Text contentTotal;

    public void UpdateUI()
    {
        title.text = Singleton<TableManager>.Instance._LocalizationTextTable[2143].textDic[Singleton<Player>.Instance._CurrentLanguage];
        string content = Singleton<TableManager>.Instance._LocalizationTextTable[2144].textDic[Singleton<Player>.Instance._CurrentLanguage];
        contentTotal.text = content;
    }

    /// <summary>
    /// Both texts are refreshed on every open, after base.OpenUI; that call's result is ignored and
    /// true is returned.
    /// </summary>
    public override bool OpenUI()
    {
        base.OpenUI();
        UpdateUI();
        return true;
    }

    public override bool CloseUI()
    {
        base.CloseUI();
        return true;
    }

    public void OnClickUI()
    {
        OpenUI();
    }
    public void OnClickClose()
    {
        CloseUI();
    }
}
