// Stand-in for the analytics plug-in: it logs each event and screen.
using UnityEngine;

public class GoogleAnalytics {
  public static GoogleAnalytics Instance = new GoogleAnalytics();

  public void LogEvent(string category, string action) { Debug.Log("Analytics event " + category + " " + action); }

  public void LogScreen(string screen) { Debug.Log("Analytics screen " + screen); }
}
