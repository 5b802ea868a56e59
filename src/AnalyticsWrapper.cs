using System.Collections.Generic;

/// <summary>
/// Sends game events to Unity Analytics as custom events.
/// </summary>
public static class AnalyticsWrapper
{
    public static void FireEvent(string eventName, Dictionary<string, object> eventData = null)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData ?? new Dictionary<string, object>());
    }
}
