/*
 * Sets a UI Text's content from the localization table whenever its object is enabled, and applies
 * per-language best-fit font size limits. ParamSave holds the serialized list of ParamTank entries
 * and the text id. GetData turns that list into a dictionary keyed by LanguageID, and SaveData
 * copies entries back into the list. TextAdjustment maps the player's SystemLanguage to the
 * LanguageSelect.langType value used as that key.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class TextAdjustment : MonoBehaviour
{
    public LanguageSelect.langType Language;
    [SerializeField]
    public ParamSave m_saver;
    /// <summary>
    /// Rebuilt from the saver on each enable; it holds the same ParamTank objects as the saver's
    /// list.
    /// </summary>
    Dictionary<int, ParamTank> data;
    
    SystemLanguage CurrentLanguage;

    /// <summary>
    /// Reruns the enable logic so a language change can be applied without disabling and
    /// re-enabling the object.
    /// </summary>
    public void ReEnable()
    {
        OnEnable();
    }

    void OnEnable()
    {
        CurrentLanguage = Singleton<Player>.Instance._CurrentLanguage;
        // A Text component must be on the same object; without one, the later steps fail with a
        // null reference.
        Text resizeText = this.gameObject.GetComponent<Text>();

        //save data
        data = m_saver.GetData();

        //UI字體文字轉換
        LanguageSelect.langType curLang = TranslateSystemToCustom(Singleton<Player>.Instance._CurrentLanguage);

        //取得並顯示當前語系文字
        if (Singleton<TableManager>.Instance._LocalizationTextTable.ContainsKey(m_saver.TextID))
        {
            // An id missing from the table leaves the current text as it is, but an id whose entry
            // lacks the current language throws.
            resizeText.text = Singleton<TableManager>.Instance._LocalizationTextTable[m_saver.TextID].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
        

        // Size limits apply only when best fit is on, and a language with no saved entry keeps the
        // component's own limits.
        if (resizeText.resizeTextForBestFit)
        {
            if (!data.ContainsKey((int)curLang))
            {
                return;
            }

            // A size of zero or less counts as unset and keeps the Text's own value; for example,
            // MinSize 0 with MaxSize 40 changes only the maximum.
            if (data[(int)curLang].MinSize > 0)
            {
                resizeText.resizeTextMinSize = data[(int)curLang].MinSize;
            }

            if (data[(int)curLang].MaxSize > 0)
            {
                resizeText.resizeTextMaxSize = data[(int)curLang].MaxSize;
            }
        }
    }

    /// <summary>
    /// Walks the langType names in declaration order, sets pick and returnType for each name it
    /// knows, and stops once pick equals the current language. If no name matches, the result is
    /// whatever the last known name set. Chinese is returned by default only when none of the names
    /// hits a case.
    /// </summary>
    LanguageSelect.langType TranslateSystemToCustom(SystemLanguage currentLang)
    {
        string[] langType = System.Enum.GetNames(typeof(LanguageSelect.langType));
        SystemLanguage pick = SystemLanguage.English;
        LanguageSelect.langType returnType = LanguageSelect.langType.Chinese;

        //轉換為自己要顯示的語系
        for (int i = 0; i < langType.Length; i++)
        {
            string item = langType[i];
            switch (item)
            {
                case "Chinese":
                    pick = SystemLanguage.Chinese;
                    returnType = LanguageSelect.langType.Chinese;
                    break;
                case "English":
                    pick = SystemLanguage.English;
                    returnType = LanguageSelect.langType.English;
                    break;
                case "ChineseSimplified":
                    pick = SystemLanguage.ChineseSimplified;
                    returnType = LanguageSelect.langType.ChineseSimplified;
                    break;
                case "Japanese":
                    pick = SystemLanguage.Japanese;
                    returnType = LanguageSelect.langType.Japanese;
                    break;
                case "Korean":
                    pick = SystemLanguage.Korean;
                    returnType = LanguageSelect.langType.Korean;
                    break;
                case "German":
                    pick = SystemLanguage.German;
                    returnType = LanguageSelect.langType.German;
                    break;
                case "French":
                    pick = SystemLanguage.French;
                    returnType = LanguageSelect.langType.French;
                    break;
                case "Russian":
                    pick = SystemLanguage.Russian;
                    returnType = LanguageSelect.langType.Russian;
                    break;
                case "Spanish":
                    pick = SystemLanguage.Spanish;
                    returnType = LanguageSelect.langType.Spanish;
                    break;
            }
            // A name with no case keeps the previous pick, which was already checked and did not
            // match, so it cannot end the loop by itself.
            if (pick == currentLang)
            {
                break;
            }
        }

        return returnType;
    }

    static Dictionary<string, int> ss;
}

[System.Serializable]
public class ParamTank
{
    [SerializeField]
    public int LanguageID; //Paramsave只是為了可以放入Dictionary
    [SerializeField]
    public int MinSize;
    [SerializeField]
    public int MaxSize;

    /// <summary>
    /// Zero sizes here count as unset in TextAdjustment.
    /// </summary>
    public ParamTank()
    {
        LanguageID = 0;
        MinSize = 0;
        MaxSize = 0;
    }

    /// <summary>
    /// Copies the three fields, so SaveData stores entries separate from the dictionary it is
    /// given.
    /// </summary>
    public ParamTank(ParamTank p)
    {
        LanguageID = p.LanguageID;
        MinSize = p.MinSize;
        MaxSize = p.MaxSize;
    }
}

[System.Serializable]
public class ParamSave
{
    [SerializeField]
    public List<ParamTank> DataList;
    [SerializeField]
    public int TextID;

    /// <summary>
    /// Unity does not serialize dictionaries, so each GetData call rebuilds this from DataList.
    /// </summary>
    public Dictionary<int, ParamTank> DataDic;
    public ParamSave()
    {
        DataList = new List<ParamTank>();
    }

    public Dictionary<int, ParamTank> GetData()
    {
        DataDic = new Dictionary<int, ParamTank>();

        for (int i = 0; i < DataList.Count; i++)
        {
            // When several entries share a LanguageID, the last one in the list wins; for example,
            // two entries for id 1 with MaxSize 30 and then 40 leave 40.
            if (!DataDic.ContainsKey(DataList[i].LanguageID))
            {
                DataDic.Add(DataList[i].LanguageID, DataList[i]);
            }
            else
            {
                DataDic[DataList[i].LanguageID] = DataList[i];
            }
        }
        return DataDic;
    }

    /// <summary>
    /// Replaces the list with copies of the dictionary values. The dictionary keys are dropped, so
    /// each entry's own LanguageID decides its key on the next GetData.
    /// </summary>
    public void SaveData(Dictionary<int, ParamTank> data)
    {
        DataList.Clear();

        foreach (ParamTank item in data.Values)
        {
            ParamTank p = new ParamTank(item);
            DataList.Add(p);
        }
    }
}
