/*
 * Chef selection screen in the shop. The left and right arrows cycle currentChefIndex with
 * wrap-around, and UpdateChefData redraws the chef's name, the total cakes, the best adult score
 * and the unlock state; the select button is disabled for a locked chef. The view also refreshes
 * on event_gameOver, and PrepareForClose falls back to chef 0 if a locked chef is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCanvasScript : MonoBehaviour 
{
	Text mTotalText;
	Text mBestText;
	Text mNameText;
	Text mMessageText;
	Button mSelectButton;
	
	// Use this for initialization
	void Start (){
		Text[] allTextObjects = gameObject.GetComponentsInChildren<Text>();
		for (int i=0; i<allTextObjects.Length; i++) {
			if(allTextObjects[i].name == "TotalText"){
				mTotalText = allTextObjects[i];
			}
			else if(allTextObjects[i].name == "BestText"){
				mBestText = allTextObjects[i];
			}
			else if(allTextObjects[i].name == "NameText"){
				mNameText = allTextObjects[i];
			}
			else if(allTextObjects[i].name == "MessageText"){
				mMessageText = allTextObjects[i];
			}
		}

		Button[] allButtons = gameObject.GetComponentsInChildren<Button>();
		for (int i=0; i<allButtons.Length; i++) {
			if(allButtons[i].name == "SelectButton"){
				mSelectButton = allButtons[i];
			}
		}
	
		UpdateChefData();

		EventManagerScript.StartListening ("event_gameOver", OnGameOver);
	}

	public void PrepareForClose(){
		if (!mSelectButton.interactable) {
			Singleton<GameDataScript>.Instance.currentChefIndex = 0;
			UpdateChefData();
		}
	}

	void OnGameOver (object obj)
	{
		UpdateChefData ();
	}

	/// <summary>
	/// Requires currentChefIndex to lie within chefsData and the comma-separated CHEF_NAMES string
	/// to have an entry at that index. Both thresholds must be met: chef 1 (500 score, 1000 cakes)
	/// stays locked with a best score of 600 and 900 cakes.
	/// </summary>
	void UpdateChefData(){
		// Get chef data object
		ChefData chefData = Singleton<GameDataScript>.Instance.chefsData [Singleton<GameDataScript>.Instance.currentChefIndex];

		mTotalText.text = Singleton<GameDataScript>.Instance.totalCakes.ToString ();
		mBestText.text = Singleton<GameDataScript>.Instance.bestScoreAdults.ToString ();
		string[] chefNamesArr = LangScript.getString ("CHEF_NAMES").Split (',');
		mNameText.text = chefNamesArr [Singleton<GameDataScript>.Instance.currentChefIndex];

		// Check if this chef is unlocked
		bool isUnlocked = (Singleton<GameDataScript>.Instance.bestScoreAdults >= chefData.bestScoreToOpen) 
			&& !(Singleton<GameDataScript>.Instance.totalCakes < chefData.totalCakesToOpen);
		mSelectButton.interactable = isUnlocked;
		if (isUnlocked) {
			mMessageText.text = LangScript.getString ("UNLOCKED");
		} else {
			// This message is built in English directly, not through LangScript.
			mMessageText.text = "Score of "+chefData.bestScoreToOpen+" and total of "+chefData.totalCakesToOpen+" is needed to unlock";
		}
	}

	/// <summary>
	/// With N chefs, pressing left at 0 goes to N-1. Each step goes through the setter, so
	/// event_chefChanged fires on every press.
	/// </summary>
	public void OnUILeftButtonPressed(){
		// Left button pressed
		if (Singleton<GameDataScript>.Instance.currentChefIndex == 0) {
			Singleton<GameDataScript>.Instance.currentChefIndex = AppConfigurationScript.NUM_OF_CHEFS - 1;			
		} else {
			Singleton<GameDataScript>.Instance.currentChefIndex--;			
		}

		// Update UI
		UpdateChefData();
	}
	
	public void OnUIRightButtonPressed(){
		// Right button pressed
		if (Singleton<GameDataScript>.Instance.currentChefIndex+1 == AppConfigurationScript.NUM_OF_CHEFS) {
			Singleton<GameDataScript>.Instance.currentChefIndex = 0;			
		} else {
			Singleton<GameDataScript>.Instance.currentChefIndex++;			
		}

		// Update UI
		UpdateChefData();
	}

}
