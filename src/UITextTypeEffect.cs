/*
 * Typewriter effect for a Text on the same object: StartType clears it and a coroutine appends one
 * character per typeInterval, while SetText writes everything at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UITextTypeEffect : MonoBehaviour
{
    private Text txt;
    private string story;
    public float typeInterval = 0.125f;

    public void StartType(string content)
    {
        txt = GetComponent<Text>();
        this.story = content;//文本内容,每个字母
        txt.text = string.Empty;//清空文本内容
        StartCoroutine(PlayText());
    }

    public void SetText(string content)
    {
        txt = GetComponent<Text>();
        txt.text=content;//文本内容,每个字母
    }

    IEnumerator PlayText()
    {
        foreach (char i in story)
        {           
            txt.text += i;//在text文本中每增加一个字母
            // With the default interval, the last of 16 characters appears 1.875 seconds after the
            // first.
            yield return new WaitForSeconds(typeInterval);//间隔0.125f
        }
        
    }

}
