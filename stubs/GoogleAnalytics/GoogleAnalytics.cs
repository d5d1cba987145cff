// Stand-in for the Google Analytics plug-in's GoogleAnalytics component: records nothing.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	void Awake() { instance = this; }

	public void LogEvent(string eventCategory, string eventAction) { }

	public void LogScreen(string title) { }
}
