// Stands in for the Google Analytics v4 plug-in behaviour: each call writes one line to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake() { instance = this; }

    public void StartSession() { Debug.Log("Analytics: session start"); }

    public void LogScreen(string title) { Debug.Log("Analytics: screen " + title); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
    }
}
