// Stand-in for the analytics plug-in (not the plug-in): no network; each hit is written to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title)
    {
        Debug.Log("Analytics screen: " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics event: " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
