/*
 * Settings screen with sound and music toggles and a Kids/Adults mode switch. Start locates the
 * buttons, labels and switch image by exact child name, and UpdateButtonsState then redraws
 * everything from GameDataScript. Every change writes the new value, saves at once and redraws. A
 * mode switch goes through the workingMode setter, which raises event_changeWorkingMode for
 * listeners such as the menu canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsCanvasScript : MonoBehaviour 
{
	GameObject mSoundsOnButton;
	GameObject mSoundsOffButton;
	GameObject mMusicsOnButton;
	GameObject mMusicOffButton;
	Text mKidsText;
	Text mAdultsText;
	Text mMainText;
	Image mSwitchImage;


	// Use this for initialization
	void Start ()  
	{
		Button[] allButtons = gameObject.GetComponentsInChildren<Button>();
		for (int i=0; i<allButtons.Length; i++) {
			if(allButtons[i].name == "SoundOnButton"){
				mSoundsOnButton = allButtons[i].gameObject;
			}
			else if(allButtons[i].name == "SoundOffButton"){
				mSoundsOffButton = allButtons[i].gameObject;
			}
			else if(allButtons[i].name == "MusicOnButton"){
				mMusicsOnButton = allButtons[i].gameObject;
			}
			else if(allButtons[i].name == "MusicOffButton"){
				mMusicOffButton = allButtons[i].gameObject;
			}
		}

		Text[] allTextObjects = gameObject.GetComponentsInChildren<Text>();
		for (int i=0; i<allTextObjects.Length; i++) {
			if(allTextObjects[i].name == "KidsText"){
				mKidsText = allTextObjects[i];
			}
			else if(allTextObjects[i].name == "AdultsText"){
				mAdultsText = allTextObjects[i];
			}
			else if(allTextObjects[i].name == "MainText"){
				mMainText = allTextObjects[i];
			}
		}

		// If several images are named SwitchImage, the last one found is kept; the same holds for
		// the button and text loops above.
		Image[] allImages = gameObject.GetComponentsInChildren<Image>();
		for (int i=0; i<allImages.Length; i++) {
			if(allImages[i].name == "SwitchImage"){
				mSwitchImage = allImages[i];
			}
		}

		UpdateButtonsState();
	}


	/// <summary>
	/// Unlike the pause screen, the sound and music buttons stay visible in Kids mode; only the
	/// mode-switch visuals change.
	/// </summary>
	public void UpdateButtonsState(){
		mSoundsOnButton.SetActive(Singleton<GameDataScript>.Instance.soundEnabled);
		mSoundsOffButton.SetActive(!Singleton<GameDataScript>.Instance.soundEnabled);
		mMusicsOnButton.SetActive(Singleton<GameDataScript>.Instance.musicEnabled);
		mMusicOffButton.SetActive(!Singleton<GameDataScript>.Instance.musicEnabled);

		// For Kids, the switch image is mirrored horizontally with an x scale of -1. The active
		// mode's label gets colour (132,70,31) and the other gets (129,120,114), and the main text
		// shows the active mode's description.
		if (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults) {
			mSwitchImage.transform.localScale = new Vector3(1, 1, 1);
			mKidsText.color = new Color32 (129,120,114,255);
			mAdultsText.color = new Color32 (132,70,31,255);
			mMainText.text = LangScript.getString ("SETTINGS_ADULTS_TEXT");
		} else {
			mSwitchImage.transform.localScale = new Vector3(-1, 1, 1);
			mAdultsText.color = new Color32 (129,120,114,255);
			mKidsText.color = new Color32 (132,70,31,255);
			mMainText.text = LangScript.getString ("SETTINGS_KIDS_TEXT");
		}
	}

	public void EnableSounds(){
		Singleton<GameDataScript>.Instance.soundEnabled = true;
		Singleton<GameDataScript>.Instance.SaveData();
		UpdateButtonsState();
		Singleton<AudioManager>.Instance.playClickSound();
	}

	/// <summary>
	/// No click sound is played after sounds are turned off.
	/// </summary>
	public void DisableSounds(){
		Singleton<GameDataScript>.Instance.soundEnabled = false;
		Singleton<GameDataScript>.Instance.SaveData();
		UpdateButtonsState();
	}

	/// <summary>
	/// Passes the new music state to AudioManager after saving, then plays a click.
	/// </summary>
	public void EnableMusic(){
		Singleton<GameDataScript>.Instance.musicEnabled = true;
		Singleton<GameDataScript>.Instance.SaveData();
		UpdateButtonsState();
		Singleton<AudioManager>.Instance.EnableBackgroundMusic(true);
		Singleton<AudioManager>.Instance.playClickSound();
	}

	public void DisableMusic(){
		Singleton<GameDataScript>.Instance.musicEnabled = false;
		Singleton<GameDataScript>.Instance.SaveData();
		UpdateButtonsState();
		Singleton<AudioManager>.Instance.EnableBackgroundMusic(false);
		Singleton<AudioManager>.Instance.playClickSound();
	}

	/// <summary>
	/// Flips between the two modes. The setter's event fires before SaveData, so listeners update
	/// before the new mode is stored.
	/// </summary>
	public void SwitchMode(){
		if (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Kids) {
			Singleton<GameDataScript>.Instance.workingMode = GameDataScript.WorkingModeEnum.Adults;
		} else {
			Singleton<GameDataScript>.Instance.workingMode = GameDataScript.WorkingModeEnum.Kids;
		}
		Singleton<GameDataScript>.Instance.SaveData();
		Singleton<AudioManager>.Instance.playClickSound();
		UpdateButtonsState();
	}
	
}
