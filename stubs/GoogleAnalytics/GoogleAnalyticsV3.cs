// Plain stand-in for GoogleAnalyticsV3 (an analytics service): it logs the screens and events.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title) { Debug.Log("Analytics screen " + title); }
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("Analytics event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}
}
