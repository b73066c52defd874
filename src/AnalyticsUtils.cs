using UnityEngine;

// Singleton Utils
public class AnalyticsUtils : Singleton<AnalyticsUtils>{
	/// <summary>
	/// Only CheckSessionStart sets this; StartSession does not, so calling both starts two
	/// sessions.
	/// </summary>
	public bool sessionStarted;

	protected AnalyticsUtils () {}	

	public void StartSession(){
		// Calls are skipped when the analytics object is absent.
		if (GoogleAnalyticsV4.instance != null) {
			GoogleAnalyticsV4.instance.StartSession();
		}
	}
	
	public void SendStartGameEvent(){
		if (GoogleAnalyticsV4.instance != null) {
			// Ensures a session exists before the first screen hit.
			CheckSessionStart();
			GoogleAnalyticsV4.instance.LogScreen("Start Game");
		}
	}
	
	public void CheckSessionStart(){
		if (!sessionStarted) {
			GoogleAnalyticsV4.instance.StartSession();
			sessionStarted = true;
		}
	}
}
