/*
 * Wraps the analytics instance: opens a session and records that in sessionStarted, and logs the
 * "Start Game" screen, first opening a session if none was recorded.
 */
using UnityEngine;

// Singleton Utils
public class AnalyticsUtils : Singleton<AnalyticsUtils>{
	public bool sessionStarted;

	protected AnalyticsUtils () {}	

	public void StartSession(){
		if (GoogleAnalyticsV4.instance != null) {
			GoogleAnalyticsV4.instance.StartSession();
			sessionStarted = true;
		}
	}
	
	public void SendStartGameEvent(){
		if (GoogleAnalyticsV4.instance != null) {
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
