/*
 * Fills the game-over screen when the game ends. At start it finds its three named Text children
 * and subscribes to the game-over event. When that event fires, it writes the current score, the
 * best score for the active mode and a header chosen by the reason. Best scores are raised and
 * saved before the event is sent, so the best shown already includes this game.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class GameOverCanvasScript : MonoBehaviour
{
	Text mScoreText;
	Text mBestScoreText;
	Text mHeaderText;
	
	// Use this for initialization
	void Start () 
	{
		// Get objects
		Text[] allText = gameObject.GetComponentsInChildren <Text>();
		// If a child with one of these exact names is missing, its field stays null and UpdateData
		// will throw.
		for (int i = 0; i < allText.Length; i++)
		{
			if (allText[i].name == "ScoreText")
			{
				mScoreText = allText[i];
			}
			else if (allText[i].name == "BestScoreText")
			{
				mBestScoreText = allText[i];
			}
			else if (allText[i].name == "GameOverText")
			{
				mHeaderText = allText[i];
			}
		}
		
		// Register to events
		EventManagerScript.StartListening ("event_gameOver", OnGameOver);
	}
	
	void OnGameOver (object obj)
	{
		// The payload must be a GameOverReasonsEnum, which EndGame passes when it triggers the
		// event.
		UpdateData ((Constants.GameOverReasonsEnum)obj);
	}
	
	void UpdateData (Constants.GameOverReasonsEnum gameOverReason)
	{
		mScoreText.text = LangScript.getString("SCORE") + ": " + Singleton<GameDataScript>.Instance.currentGameScore;
		if (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults)
		{
			mBestScoreText.text = LangScript.getString("BEST") + ": " + Singleton<GameDataScript>.Instance.bestScoreAdults;

		}
		else 
		{
			mBestScoreText.text = LangScript.getString("BEST") + ": " + Singleton<GameDataScript>.Instance.bestScoreKids;
		}
		// Any reason other than HitOnHead, such as TimeOver, shows the TIME_OVER string.
		mHeaderText.text = gameOverReason == Constants.GameOverReasonsEnum.HitOnHead ? LangScript.getString("GAME_OVER") : LangScript.getString("TIME_OVER");
	}
}
