/*
 * Each method hands its arguments straight to FirebaseAnalytics and keeps no state, so calls may
 * come in any order.
 */
using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// Sends the game's events, timings and screens to Firebase Analytics. gaV4 is the screen tracker.
/// </summary>
public class AnalyticsManager : Singleton<AnalyticsManager>
{
    /// <summary>
    /// Returns this same instance, so calls made through gaV4 reach the methods below.
    /// </summary>
    public AnalyticsManager gaV4
    {
        get { return this; }
    }

    public void LogEvent(AnalyticsEventCategory category, string action, string label = "", long value = 0)
    {
        FirebaseAnalytics.LogEvent(category.ToString(), new Parameter("action", action), new Parameter("label", label), new Parameter("value", value));
    }

    public void LogTimingEvent(string category, long interval, string name, string label)
    {
        // Category "load" logs the event "timing_load", with interval sent under the "seconds"
        // parameter.
        FirebaseAnalytics.LogEvent("timing_" + category, new Parameter("name", name), new Parameter("label", label), new Parameter("seconds", interval));
    }

    public void LogScreen(string screen)
    {
        FirebaseAnalytics.SetCurrentScreen(screen, null);
    }
}
