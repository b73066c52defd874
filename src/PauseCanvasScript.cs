/*
 * Pause-screen toggles for sounds and music. Each toggle writes its flag to GameDataScript, saves
 * at once and then redraws. In Adults mode exactly one of the On/Off buttons is active for each
 * setting, while Kids mode hides all four. Start locates the buttons by exact child name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseCanvasScript : MonoBehaviour
{
	GameObject mSoundsOnButton;
	GameObject mSoundsOffButton;
	GameObject mMusicsOnButton;
	GameObject mMusicOffButton;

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

		UpdateButtonsState();
	}
	
	/// <summary>
	/// Example: in Adults mode with soundEnabled true and musicEnabled false, only SoundOnButton
	/// and MusicOffButton are shown.
	/// </summary>
	public void UpdateButtonsState(){
		if(Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults){
			mSoundsOnButton.SetActive(Singleton<GameDataScript>.Instance.soundEnabled);
			mSoundsOffButton.SetActive(!Singleton<GameDataScript>.Instance.soundEnabled);
			mMusicsOnButton.SetActive(Singleton<GameDataScript>.Instance.musicEnabled);
			mMusicOffButton.SetActive(!Singleton<GameDataScript>.Instance.musicEnabled);
		}
		else{
			mSoundsOnButton.SetActive(false);
			mSoundsOffButton.SetActive(false);
			mMusicsOnButton.SetActive(false);
			mMusicOffButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Saving before the redraw means the stored data already matches the buttons shown.
	/// </summary>
	public void EnableSounds(){
		Singleton<GameDataScript>.Instance.soundEnabled = true;
		Singleton<GameDataScript>.Instance.SaveData();
		UpdateButtonsState();
		Singleton<AudioManager>.Instance.playClickSound();
	}
	
	/// <summary>
	/// Unlike the other three toggles, this one plays no click sound.
	/// </summary>
	public void DisableSounds(){
		Singleton<GameDataScript>.Instance.soundEnabled = false;
		Singleton<GameDataScript>.Instance.SaveData();
		UpdateButtonsState();
	}
	
	/// <summary>
	/// Music toggles also pass the new state to AudioManager.EnableBackgroundMusic, after saving
	/// and redrawing.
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
	
}
