/*
 * Lists the timeline entries whose times come from UIManager's examTimeLineDic, newest first, as
 * one text block; each time is looked up in TimeLineManager's dictionary to get its localized
 * text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The timeline screen: the entries of the last 24 hours, newest first.
/// </summary>
public class TimeLineUIController : BasicUIController
{
    public Text Content;

    public override bool OpenUI()
    {
        bool result = base.OpenUI();
        List<DateTime> times = new List<DateTime>(Singleton<UIManager>.Instance.examTimeLineDic().Keys);
        // Sorting ascending and then reversing puts the newest moment first; HH:mm shows only the
        // time of day, not the date.
        times.Sort();
        times.Reverse();
        string text = string.Empty;
        foreach (DateTime time in times)
        {
            text += time.ToString("HH:mm") + " " + Singleton<TimeLineManager>.Instance.timeLineDic[time].GetText() + "\n";
        }
        Content.text = text;
        Singleton<AnalyticsManager>.Instance.gaV4.LogScreen("Timeline");
        return result;
    }
}
