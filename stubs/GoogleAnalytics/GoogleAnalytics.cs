// Stand-in for the Google Analytics plug-in's GoogleAnalytics component: records nothing.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance;

	// The plug-in's object sits in the first scene and stays for the whole run.
	void Awake() { instance = this; DontDestroyOnLoad(gameObject); }

	public void LogEvent(string eventCategory, string eventAction) { }

	public void LogScreen(string title) { }
}
