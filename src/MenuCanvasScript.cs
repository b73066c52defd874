/*
 * Shows the menu's high-score and shop buttons only in Adults mode. Start finds the buttons by
 * exact child name and subscribes to mode changes, so any later switch refreshes both buttons and
 * reselects the background music type.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCanvasScript : MonoBehaviour 
{
	Button mShopButton;
	Button mHighScoreButton;
	Button mSettingsButton;

	// Use this for initialization
	void Start () 
	{
		EventManagerScript.StartListening("event_changeWorkingMode", OnWorkingModeChanged);

		Button[] allButtons = gameObject.GetComponentsInChildren<Button>();
		for (int i=0; i<allButtons.Length; i++) {
			if(allButtons[i].name == "HighScoreButton"){
				mHighScoreButton = allButtons[i];
			}
			else if(allButtons[i].name == "ShopButton"){
				mShopButton = allButtons[i];
			}
			else if(allButtons[i].name == "SettingsButton"){
				mSettingsButton = allButtons[i];
			}
		}
		UpdateData();
	}

	/// <summary>
	/// Relies on Start having found SettingsButton; before that the field is null.
	/// </summary>
	public void ShowSettingsButton(bool bEnable){
		mSettingsButton.gameObject.SetActive(bEnable);
	}

	void OnWorkingModeChanged(object obj){
		UpdateData();
	}

	void UpdateData(){
		mHighScoreButton.gameObject.SetActive(Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults);
		
		mShopButton.gameObject.SetActive(Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults);


		Singleton<AudioManager>.Instance.SetBackgroundMusicType ();
	}

}
