/*
 * Runs the in-game HUD: the level label, the score text, the tap hints and a shrinking time bar.
 * The bar width, between 30 and 550 pixels, stands for the time left. Each level sets a
 * pixels-per-second drain rate, while hits and clock pickups refill the bar, and when it reaches
 * the minimum the script raises event_timeOver. Star pickups are counted onto the score one point
 * at a time in Update. The timer runs only in Adults working mode and starts at the first hit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCanvasScript : MonoBehaviour {

	//** Game Objects ** //
	private Image mBarImage;
	private Text mLevelText;
	private Text mScoreText;
	private Image mLeftTapImage;
	private Image mRightTapImage;
	private GameObject mBarBackground;

	//** Timer ** //
	private bool mTimerIsCounting;

	//** ExtraPointCounters ** //
	private float timeForNextTickSound;
	private int mExtraPointsNeedToBeAdded;
	private float mCurrentExtraPointCounter;
	private float mTimePerOneExtraPoint;
	private float mBarSizePerTime;
	private float mExtraBarSizePerTime;
	private float mExtraTimeCounter;
	private Animator mAnimator;
	private const float MAX_BAR_SIZE = 550;
	private const float MIN_BAR_SIZE = 30;

	// Use this for initialization
	void Start () {
		//GetGameObjects:
		Image[] images = gameObject.GetComponentsInChildren<Image> ();
		for (int i = 0; i < images.Length; i++) {
			if (images [i].name == "BarImage") {
				mBarImage = images [i];
			} else if (images [i].name == "LeftTapImage") {
				mLeftTapImage = images [i];
			} else if (images [i].name == "RightTapImage") {
				mRightTapImage = images [i];
			} else if (images [i].name == "BarBackground") {
				mBarBackground = images[i].gameObject;
			}
		}//for
		Text[] texts = gameObject.GetComponentsInChildren<Text> ();
		for (int i = 0; i < texts.Length; i++) {
			if (texts [i].name == "LevelText") {
				mLevelText = texts [i];
			} else if (texts [i].name == "ScoreText") {
				mScoreText = texts [i];
			}
		}//for
		mAnimator = gameObject.GetComponent<Animator> ();
		mTimerIsCounting = false;
		mBarBackground.SetActive (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults);
		mLevelText.enabled = Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults;

		//Start all events:
		EventManagerScript.StartListening ("event_levelUpdate", OnLevelUpdate);
		EventManagerScript.StartListening ("event_chefHitCake", OnChefHitCake);
		EventManagerScript.StartListening ("event_scoreUpdate", OnScoreUpdate);
		EventManagerScript.StartListening ("event_gamePaused", OnGamePaused);
		EventManagerScript.StartListening ("event_gameResumed", OnGameResumed);
		EventManagerScript.StartListening ("event_gameOver", OnGameOver);
		EventManagerScript.StartListening ("event_firstHit", OnChefFirstHit);
		EventManagerScript.StartListening ("event_GotClockItem", OnGotClockItem);
		EventManagerScript.StartListening ("event_GotStarItem", OnGotStarItem);
		EventManagerScript.StartListening ("event_changeWorkingMode", OnWorkingModeChanged);
	}

	//** Events ** //
	private void OnLevelUpdate(object obj){
		if (Singleton<GameDataScript> .Instance.currentGameLevel > 0) {
			mLevelText.text = LangScript.getString ("LEVEL") + Singleton<GameDataScript> .Instance.currentGameLevel;
			if (Singleton<GameDataScript> .Instance.currentGameLevel == 1) {
				mBarImage.rectTransform.sizeDelta = new Vector2 (MAX_BAR_SIZE, mBarImage.rectTransform.sizeDelta.y);
				mLeftTapImage.enabled = true;
				mRightTapImage.enabled = true;
			}
			float levelBarTime = Singleton<GameDataScript>.Instance.GetLevelBarTime (Singleton<GameDataScript> .Instance.currentGameLevel);//time in seconds for current level
			// Drain rate in pixels per second: with a 10 second level bar time, (550 - 30) / 10 =
			// 52, so a full bar empties in exactly the level time.
			mBarSizePerTime = (MAX_BAR_SIZE - MIN_BAR_SIZE) / levelBarTime;
			Debug.Log ("Level: " +  Singleton<GameDataScript> .Instance.currentGameLevel + ", Bar time: " + levelBarTime + " seconds");
		} else {
			mTimerIsCounting = false;
		}
	}

	private void OnChefHitCake(object obj){
		// With the 52 px/s example and BAR_EXTRA_TIME_PARAM 0.19, a hit adds 9.88 pixels, capped
		// at the full 550.
		float barSize = mBarImage.rectTransform.sizeDelta.x + mBarSizePerTime * AppConfigurationScript.BAR_EXTRA_TIME_PARAM;
		if (barSize > MAX_BAR_SIZE) {
			barSize = MAX_BAR_SIZE;
		}
		mBarImage.rectTransform.sizeDelta = new Vector2 (barSize, mBarImage.rectTransform.sizeDelta.y);
	}

	private void OnScoreUpdate(object obj){
		mScoreText.text = Singleton<GameDataScript> .Instance.currentGameScore.ToString();
	}

	private void OnGamePaused(object obj){
		mTimerIsCounting = false;
	}

	private void OnGameResumed(object obj){
		// Hidden tap hints mean the first hit has already happened; before that, the timer stays
		// off after a resume.
		if (mLeftTapImage.enabled == false && Singleton<GameDataScript> .Instance.workingMode == GameDataScript.WorkingModeEnum.Adults) {
			mTimerIsCounting = true;
		}
	}

	private void OnGameOver(object obj){
		mTimerIsCounting = false;
		mExtraPointsNeedToBeAdded = 0;
		mCurrentExtraPointCounter = 0;
	}

	private void OnChefFirstHit(object obj){
		if (Singleton<GameDataScript> .Instance.workingMode == GameDataScript.WorkingModeEnum.Adults) {
			mTimerIsCounting = true;
		}
		timeForNextTickSound = 1.0f;
		mExtraPointsNeedToBeAdded = 0;
		mCurrentExtraPointCounter = 0;
		mExtraTimeCounter = 0f;
		mLeftTapImage.enabled = false;
		mRightTapImage.enabled = false;
	}

	private void OnGotClockItem(object obj){
		float timeGained = (float) obj;
		mExtraTimeCounter = AppConfigurationScript.EXTRA_TIME_EFFECT_TIME;
		// Spreads the gained time over EXTRA_TIME_EFFECT_TIME seconds: gaining 1.5 s at 52 px/s
		// with a 1 s effect refills at 78 px/s, which Update applies on top of the normal drain.
		mExtraBarSizePerTime = mBarSizePerTime * timeGained / mExtraTimeCounter;
		mAnimator.Play ("TimeUpAnimation");
	}

	private void OnGotStarItem(object obj){
		mExtraPointsNeedToBeAdded += (int)obj;
		// The interval is based on all points still pending, so a second star during the count
		// speeds it up; 15 points over 1 s add one point every 1/15 s.
		mTimePerOneExtraPoint = AppConfigurationScript.EXTRA_POINTS_EFFECT_TIME / mExtraPointsNeedToBeAdded; 
		mCurrentExtraPointCounter = mTimePerOneExtraPoint;
		mAnimator.Play ("ScoreUpAnimation");
	}

	private void OnWorkingModeChanged(object obj){
		mBarBackground.SetActive (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults);
		mLevelText.enabled = Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults;
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down to the next single extra point; each point also writes the score text
		// directly.
		if (mCurrentExtraPointCounter > 0f) {
			mCurrentExtraPointCounter -= Time.deltaTime;
			if (mCurrentExtraPointCounter <= 0f) {
				Singleton<GameDataScript>.Instance.currentGameScore ++;
				mScoreText.text = Singleton<GameDataScript> .Instance.currentGameScore.ToString();
				mExtraPointsNeedToBeAdded--;
				if (mExtraPointsNeedToBeAdded > 0) {
					mCurrentExtraPointCounter = mTimePerOneExtraPoint;
				} else {
					mCurrentExtraPointCounter = 0f;
				}
			}
		}
		if (mTimerIsCounting) {
			// Time left is the current bar width divided by the drain rate; the tick sound check
			// below uses it.
			Singleton<GameDataScript>.Instance.timeLeftForGame = mBarImage.rectTransform.sizeDelta.x / mBarSizePerTime;
			if (Singleton<GameDataScript>.Instance.timeLeftForGame <= AppConfigurationScript.TimeToStartTick) {
				// Once 3 seconds or less remain, a tick plays every second. The first tick comes
				// one second after the threshold is crossed, because OnChefFirstHit set this
				// countdown to 1.
				if (timeForNextTickSound > 0) {
					timeForNextTickSound -= Time.deltaTime;
					if (timeForNextTickSound <= 0) {
						Singleton<AudioManager>.Instance.playTick();
						timeForNextTickSound = 1.0f;
					}
				}
			}
			float barSize = mBarImage.rectTransform.sizeDelta.x - mBarSizePerTime * Time.deltaTime;
			if (mExtraTimeCounter > 0) {
				mExtraTimeCounter -= Time.deltaTime;
				if (mExtraTimeCounter <= 0) {
					Debug.Log ("Extra time gain finished");
					mExtraTimeCounter = 0;
				}
				// The refill still applies for the whole of the frame in which the extra time runs
				// out.
				barSize += mExtraBarSizePerTime * Time.deltaTime;
			}
			if (barSize > MAX_BAR_SIZE) {
				barSize = MAX_BAR_SIZE;
			}

			// At the minimum width the timer stops and event_timeOver fires once; the bar keeps
			// its last width above 30 instead of being drawn shorter.
			if (barSize <= MIN_BAR_SIZE) {
				mTimerIsCounting = false;
				EventManagerScript.TriggerEvent ("event_timeOver", null);
			} else {
				mBarImage.rectTransform.sizeDelta = new Vector2 (barSize, mBarImage.rectTransform.sizeDelta.y);
			}
		}
	}
}
