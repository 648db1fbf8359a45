// Stand-in for the Google Analytics plug-in: it writes each screen name to the log and sends nothing.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogScreen (string title) {
		Debug.Log("GoogleAnalytics LogScreen: " + title);
	}
}
