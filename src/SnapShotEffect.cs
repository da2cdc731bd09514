/*
 * Fills a snapshot frame. SetSnap places the captured sprite, and PlaySignature types a caption
 * through UITextTypeEffect. The caption is built from localization rows in the player's current
 * language and ends with today's date.
 */
using System;
using UnityEngine;

public class SnapShotEffect : MonoBehaviour {

    public UnityEngine.UI.Image snap;
    public UITextTypeEffect signature;
    public UnityEngine.UI.Image background;
    
    public SnapShotEffect()
    {
       
    }

    public void PlaySignature()
    {
        string text = string.Empty;       
        // The newline and six spaces put the date on an indented second line. Row 2031 is a format
        // string filled with the current year, month and day in that order, without zero padding.
        text += "\n      ";
        text += string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2031].textDic[Singleton<Player>.Instance._CurrentLanguage], 
            DateTime.Now.Year.ToString(),
            DateTime.Now.Month.ToString(), 
            DateTime.Now.Day.ToString());
        signature.StartType(text);
    }

    public void PlaySignature(MonsterData data , bool newspecies)
    {

        string text = string.Empty;

        // The monster's name is localization row 1000 plus its table id, so id 12 reads row 1012.
        // A new species gets row 2030's text and a space in front of the name.
        if(newspecies)
        {
            text += Singleton<TableManager>.Instance._LocalizationTextTable[2030].textDic[Singleton<Player>.Instance._CurrentLanguage] + " " +
            Singleton<TableManager>.Instance._LocalizationTextTable[1000+data._MonsterTableData.id].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
        else
        {
            text += Singleton<TableManager>.Instance._LocalizationTextTable[1000 + data._MonsterTableData.id].textDic[Singleton<Player>.Instance._CurrentLanguage];
        }
        text += "\n      ";
        text += string.Format(Singleton<TableManager>.Instance._LocalizationTextTable[2031].textDic[Singleton<Player>.Instance._CurrentLanguage],
            DateTime.Now.Year.ToString(),
            DateTime.Now.Month.ToString(),
            DateTime.Now.Day.ToString());
        signature.StartType(text);
    }

    public void SetSnap(Sprite sprite)
    {
        // Only the sprite changes; the image's size and layout are left as they are.
        snap.sprite = sprite;
    }
}
