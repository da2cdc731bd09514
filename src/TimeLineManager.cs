using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The island's timeline: what happened when. SaveSystem saves it and puts it back at load.
/// </summary>
public class TimeLineManager : Singleton<TimeLineManager>
{
    // Creature icons are this prefix and a two-digit id.
    public string iconPrefix = "TimeLine/Icon_";
    public Dictionary<DateTime, TimeLineData> timeLineDic = new Dictionary<DateTime, TimeLineData>();

    /// <summary>
    /// An event of the island; its text is 6100 + the event, with the parameter as {0}.
    /// </summary>
    public void add(DateTime time, TimeLineEvent timeLineEvent, string parameter)
    {
        add(time, new TimeLineData("TimeLine/" + timeLineEvent, 6100 + (int)timeLineEvent, true, parameter));
    }

    /// <summary>
    /// Entries at the same moment are kept one tick apart.
    /// </summary>
    public void add(DateTime time, TimeLineData data)
    {
        while (timeLineDic.ContainsKey(time))
        {
            time = time.AddTicks(1);
        }
        timeLineDic.Add(time, data);
    }

    public Dictionary<DateTime, TimeLineData> saveTimeLine()
    {
        return timeLineDic;
    }
}
