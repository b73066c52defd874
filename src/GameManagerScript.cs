using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using I2.Loc;


/// <summary>
/// Central state machine for the game: owns the screen canvases, the pooled cake objects, scoring
/// at game end and routing of UI and keyboard input.
/// </summary>
public class GameManagerScript : MonoBehaviour
{
	private enum GameStateEnum
	{
		Start,
		MainMenu,
		PlayGame,
		PauseGame,
		GameOver,
		Shop,
		AskBeforeQuit,
		ShowMessage,
		SettingsScreen
	};
	
	/// <summary>
	/// Starts as Start so the first SetGameState(MainMenu) in Start is seen as a change and runs
	/// its canvas setup.
	/// </summary>
	GameStateEnum mGameState = GameStateEnum.Start;
	/// <summary>
	/// Only set inside SetGameState, so the question buttons return to whatever state was active
	/// before the dialog opened.
	/// </summary>
	GameStateEnum mPreviousGameState = GameStateEnum.Start;
	/// <summary>
	/// Set when a hit starts and cleared only by event_chefFinishAction, so input is ignored until
	/// the chef animation reports it is done.
	/// </summary>
	bool mChefIsInAction = false;
	/// <summary>
	/// Counts every cake taken from the pool this game, including the seven added at start; it
	/// drives the no-items opening stretch.
	/// </summary>
	int mTotalOfCakesAdded = 0;
	int mTotalCakesHit = 0;
	private Canvas mMenuCanvas;
	private Animator mMenuCanvasAnimator;
	private Canvas mGameCanvas;
	private Canvas mPauseCanvas;
	private Canvas mGameOverCanvas;
	private Canvas mShopCanvas;
	private Canvas mQuestionCanvas;
	private Canvas mSettingsCanvas;
	private QuestionCanvasScript mQustionCanvasScript;
    private MenuCanvasScript mMenuCanvasScript;

    // Cake objects
    GameObject mCakeOnGround = null;
	/// <summary>
	/// Incremented for every cake ever added and never reset, so each new cake draws above all
	/// earlier ones.
	/// </summary>
	private int mCurrentCakeOrderInLayer = 3;
	/// <summary>
	/// The last two generated cakes, kept so the next cake's tool and direction can be constrained
	/// by them.
	/// </summary>
	CakeData mPreviousCakeData = null;
	CakeData mPreviousPreviousCakeData = null;
	List <GameObject> freeCakeObjects;
	List <GameObject> usedCakeObjects;
	/// <summary>
	/// All pool moves happen under this lock; on the main thread it only keeps each move between
	/// the two lists whole.
	/// </summary>
	Object listLock = new Object ();
	[HideInInspector]
	public static Sprite[] cakeSprites;
	[HideInInspector]
	public static Sprite[] toolSprites;

	// All things about the extra items
	float mLastTimeWeGotClockItemCounter = 0.0f;

	// Setttings data
	private float mSettingsButtonDownTime;


	/// <summary>
	/// Limits which side a new cake may face; AllowedBothSides means a random side.
	/// </summary>
	enum ToolAllowedEnum
	{
		AllowedBothSides,
		AllowedOnRight,
		AllowedOnLeft
	};


	// Main Functions
	void Awake ()
	{
		Debug.Log ("Device model: " + SystemInfo.deviceModel);
		
		Debug.Log ("Language: " + Application.systemLanguage);
		
		// Read data from player preferences
		Singleton<GameDataScript>.Instance.LoadData ();
				
		// Init Google play servises
		PlayGamesPlatform.Activate ();
		
		// Init language localization
		LangScript.setLanguage(Application.systemLanguage.ToString());
		
		// Start session of analytics
		Singleton<AnalyticsUtils>.Instance.StartSession ();
		
		// Read sounds from resources
		Singleton<AudioManager>.Instance.LoadSounds ();
		
		// Play background music
		Singleton<AudioManager>.Instance.SetBackgroundMusicVolume (AppConfigurationScript.MUSIC_VOLUME_REGULAR);
		
		// Set background music according to the app mode
		Singleton<AudioManager>.Instance.SetBackgroundMusicType ();

		// Init stars animation
		Singleton<StarsEffectScript>.Instance.InitClass ();
	}

	// Use this for initialization
	void Start () 
	{
		// Init canvas
		// Find returns null for a missing or inactive object, so every named canvas must exist and
		// be active in the scene when Start runs.
		mMenuCanvas = GameObject.Find ("MenuCanvas").GetComponent<Canvas>();
		mMenuCanvasAnimator = mMenuCanvas.gameObject.GetComponent<Animator>();
		mMenuCanvasScript = mMenuCanvas.gameObject.GetComponent<MenuCanvasScript>();
		mGameCanvas = GameObject.Find ("GameCanvas").GetComponent<Canvas>();
		mPauseCanvas = GameObject.Find ("PauseCanvas").GetComponent<Canvas>();
		mGameOverCanvas = GameObject.Find ("GameOverCanvas").GetComponent<Canvas>();
		mShopCanvas = GameObject.Find ("ShopCanvas").GetComponent<Canvas>();
		mQuestionCanvas = GameObject.Find ("QuestionCanvas").GetComponent<Canvas>();
		mSettingsCanvas = GameObject.Find ("SettingsCanvas").GetComponent<Canvas>();
		mQustionCanvasScript = mQuestionCanvas.gameObject.GetComponent<QuestionCanvasScript>();
		
		// Init pool of cakes
		freeCakeObjects = new List<GameObject> ();
		usedCakeObjects = new List<GameObject> ();
		// Builds the fixed cake pool once; cakes are recycled between the two lists and never
		// destroyed.
		for (int i = 0; i < AppConfigurationScript.NUM_OF_CAKES_OBJECTS; i++)
		{
			GameObject cakeObj = (GameObject)Instantiate (Resources.Load ("CakeObject"));
			CakeScript cs = cakeObj.GetComponent <CakeScript>();
			// The index is only used in log messages to identify which pooled cake gave an item.
			cs.cakeData.index = i;
			freeCakeObjects.Add (cakeObj);
		}
		
		// Load cakes sprites
		cakeSprites = new Sprite[AppConfigurationScript.NUM_OF_CAKES];
		for (int j = 0; j < AppConfigurationScript.NUM_OF_CAKES; j++)
		{
			// Sprites must be named Cake0 to Cake(NUM_OF_CAKES-1) under Resources; a missing one
			// leaves a null entry.
			cakeSprites[j] = Resources.Load <Sprite> ("Cake" + j);
		}

		// Load tools sprites
		toolSprites = new Sprite[AppConfigurationScript.NUM_OF_TOOLS];
		for (int j = 0; j < AppConfigurationScript.NUM_OF_TOOLS; j++)
		{
			toolSprites[j] = Resources.Load <Sprite> ("Tool" + j);
		}
		
		// Register to all the events of game
		EventManagerScript.StartListening ("event_chefFinishAction", OnChefFinishAction);
		// Listeners are added here and never removed, so this object is expected to live for the
		// whole session.
		EventManagerScript.StartListening ("event_timeOver", OnTimeOver);
		EventManagerScript.StartListening ("event_cakeLandedOnGround", OnCakeLandedOnGround);
		EventManagerScript.StartListening ("event_failedToSigninToGooglePlay", OnFailedToSigninToGoogle);
		
		// Init state of the game
		SetGameState (GameStateEnum.MainMenu);
		
		// Sign in to Google play servicess
		if (Singleton<GameDataScript>.Instance.signinToSocialAutomatically)
		{    
			// Only attempted when the stored preference allows it; a failure arrives later as
			// event_failedToSigninToGooglePlay.
			Singleton<SocialServicesHelper>.Instance.SignIn ();
		}
	}

	void Update()
	{
		// Update time left to get clock item
		if (mLastTimeWeGotClockItemCounter > 0.0f)
		{
			// Cooldown after a clock item is issued; clamped to exactly zero because
			// DoWeNeedClockItem tests equality with 0.
			mLastTimeWeGotClockItemCounter -= Time.deltaTime;
			if (mLastTimeWeGotClockItemCounter < 0.0f)
			{
				mLastTimeWeGotClockItemCounter = 0.0f;
			}
		}

		//User press key left
		if (Input.GetKeyDown (KeyCode.LeftArrow))
		{
			OnUILeftButtonPressed ();
		}
		
		//User press key right
		if (Input.GetKeyDown (KeyCode.RightArrow))
		{
			OnUIRightButtonPressed ();
		}
		
		//Back button
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape is also what the Android back button reports in Unity.
			HandleBackButton ();
		}
        
        
	}
	
	void OnApplicationPause (bool paused)
	{		
		// Going to the background mid-game pauses it, so resuming the app never continues play
		// unattended.
		if (paused && mGameState == GameStateEnum.PlayGame)
		{
			SetGameState (GameStateEnum.PauseGame);
		}
	}
	
	/// <summary>
	/// States not listed here ignore the back button, so dialogs and settings must be closed with
	/// their own buttons.
	/// </summary>
	void HandleBackButton ()
	{
		// User press back button in menu / start screen
		if (mGameState == GameStateEnum.MainMenu)
		{	
			SetGameState (GameStateEnum.AskBeforeQuit);
		}
		// User press back button during game  
		else if (mGameState == GameStateEnum.PlayGame)
		{
			SetGameState (GameStateEnum.PauseGame);
		}
		// User press back button during pause screen
		else if (mGameState == GameStateEnum.PauseGame)
		{
			SetGameState (GameStateEnum.PlayGame);
		}
		// User press back button during game player game screen
		else if (mGameState == GameStateEnum.GameOver)
		{
			SetGameState (GameStateEnum.MainMenu);
		}
		// User press back button during need tools screen
		else if (mGameState == GameStateEnum.Shop)
		{
			ShopCanvasScript shopCanvasScript = mShopCanvas.GetComponent<ShopCanvasScript>();
			// The shop is told to close before the state leaves it, so it can tidy up before its
			// canvas is disabled.
			shopCanvasScript.PrepareForClose();
			SetGameState (GameStateEnum.MainMenu);
		}
	}

    /// <summary>
    /// Coroutine so the opening cakes are added one by one, 0.2 s apart, seven in total, taking 1.4
    /// s.
    /// </summary>
    IEnumerator StartGame()
	{
		// Report analytics
		Singleton<AnalyticsUtils>.Instance.SendStartGameEvent ();

		// Init some game objects
		mTotalOfCakesAdded = 0;
		mTotalCakesHit = 0;
		// The timer restarts from the level 1 bar time on every new game.
		Singleton<GameDataScript>.Instance.timeLeftForGame = Singleton<GameDataScript>.Instance.GetLevelBarTime (1);
		
		// No time left to get clock item when we start the game
		mLastTimeWeGotClockItemCounter = 0.0f;

		mCakeOnGround = null;
		EventManagerScript.TriggerEvent ("event_resetChef", false);
		Singleton<GameDataScript>.Instance.currentGameLevel = 1;
		
		Singleton<GameDataScript>.Instance.chefIsLeftPosition = true;
		mPreviousCakeData = null;
		mPreviousPreviousCakeData = null;
		
		// Move all elements to free list
		while (usedCakeObjects.Count > 0)
		{
			// Always take element 0, because MoveCakeToFreeList removes it from usedCakeObjects
			// and the loop would otherwise not advance.
			GameObject obj = usedCakeObjects [0];
			MoveCakeToFreeList (obj);
		}
		
		//We start from 0
		Singleton<GameDataScript>.Instance.currentGameScore = 0;
		
		// Seven cakes fill the opening line; AddCake logs an error instead of adding if the pool
		// is ever empty.
		for (int i = 0; i < 7; i++)
		{
			AddCake ();
			yield return new WaitForSeconds (0.2f);
		}
	}
	
	void AddCake ()
	{
		if (freeCakeObjects.Count > 0)
		{
			lock (listLock)
			{
				mTotalOfCakesAdded++;
				// The pool is taken from the front; Add in MoveCakeToFreeList returns cakes to the
				// back, so reuse is oldest first.
				GameObject obj = freeCakeObjects [0];
				freeCakeObjects.RemoveAt (0);
				CakeScript cs = obj.GetComponent <CakeScript>();
				CakeData cakeData = cs.cakeData;
				
				// Init cakeData
				AddCakeLogicHelper (cakeData, mPreviousCakeData, mPreviousPreviousCakeData);
				mPreviousPreviousCakeData = mPreviousCakeData;
				mPreviousCakeData = cakeData;
				
				cakeData.orderInLayer= mCurrentCakeOrderInLayer++;
				cs.ConfigureCake();
				
				// Add to used logic list
				usedCakeObjects.Add (obj);
			}
		}
		else
		{
			Debug.LogError ("Can not find free cake for line");
		}
	}
	

	/// <summary>
	/// Decides tool, extra item, direction and sprites for a new cake.
	/// </summary>
	void AddCakeLogicHelper (CakeData cakeData, CakeData previousCakeData, CakeData previousPreviousCakeData)
	{
		// This needs previousCakeData to be non-null once past the opening count, which holds as
		// long as FIRST_NUM_OF_CAKES_WITHOUT_ITEMS is at least 1.
		ToolAllowedEnum specialAllowedDirection = ToolAllowedEnum.AllowedBothSides;
		
		// Under 'FIRST_NUM_OF_CAKES_WITHOUT_ITEMS' we do not add tools or extra items
		if (mTotalOfCakesAdded <= AppConfigurationScript.FIRST_NUM_OF_CAKES_WITHOUT_ITEMS)
		{
			// Update data
			cakeData.isToolVisible = false;
		}
		else
		{
			// Cake visible doesn't have chance for tool
			if (previousCakeData.isToolVisible)
			{
				// Never two tools in a row, so consecutive cakes cannot both threaten the chef.
				cakeData.isToolVisible = false;
			}
			else
			{
				// If the previous cake three had different direction (left - right - left or right - left - right) and also had extra item
				// we can not put extra item on other direction
				if (mPreviousPreviousCakeData != null &&
					mPreviousPreviousCakeData.isToolVisible &&
					previousCakeData.extraItem != CakeData.ExtraItemEnum.None &&
					mPreviousPreviousCakeData.rightDirection != mPreviousCakeData.rightDirection)
				{
					// Forces the new cake to face the opposite side from the cake two back.
					specialAllowedDirection = mPreviousPreviousCakeData.rightDirection ? ToolAllowedEnum.AllowedOnLeft : ToolAllowedEnum.AllowedOnRight;
					Debug.Log ("Restrict direction to: " + specialAllowedDirection);
				}
				
				// With no earlier tool, a tool shows with 50% chance.
				cakeData.isToolVisible = Random.Range (0, 2) == 0;
			}
			
			// Extra item
			cakeData.extraItem = CakeData.ExtraItemEnum.None;
			// A clock item takes priority over a star; the two never appear together.
			if (DoWeNeedClockItem ())
			{
				cakeData.extraItem = CakeData.ExtraItemEnum.Clock;
			}
			else 
			{
				// A star appears with probability 1/EXTRA_STAR_ITEM_RANDOM, for example 1 in 10 if
				// the value is 10.
				int extraStarItemRandom = Random.Range (0, AppConfigurationScript.EXTRA_STAR_ITEM_RANDOM);
				if (extraStarItemRandom == 0)
				{
					cakeData.extraItem = CakeData.ExtraItemEnum.Star;
				}
			}
		}
		
		// Init left and right
		if (specialAllowedDirection == ToolAllowedEnum.AllowedBothSides) 
		{
			// Random.Range with ints excludes the maximum, so this gives 0 or 1 with equal chance.
			cakeData.rightDirection = Random.Range (0, 2) == 0;
		}
		else if (specialAllowedDirection == ToolAllowedEnum.AllowedOnLeft) 
		{
			cakeData.rightDirection = false;
		}
		else if (specialAllowedDirection == ToolAllowedEnum.AllowedOnRight) 
		{
			cakeData.rightDirection = true;
		}
		
		// Init tool and extra item
		cakeData.cakeIndex = Random.Range (0, AppConfigurationScript.NUM_OF_CAKES);
		cakeData.toolIndex = Random.Range (0, AppConfigurationScript.NUM_OF_TOOLS);
	}

	/// <summary>
	/// Clock items only appear in adults mode, when time is running low, and at most once per
	/// TIME_LEFT_FOR_CLOCK_COUNTER seconds.
	/// </summary>
	bool DoWeNeedClockItem()
	{
		bool result = false;
		
		// Adults mode
		if (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults &&
			Singleton<GameDataScript>.Instance.timeLeftForGame < AppConfigurationScript.TIME_LEFT_FOR_CLOCK_ITEM &&
			mLastTimeWeGotClockItemCounter == 0.0f)
		{
			// No time left to get another clock item
			Debug.Log ("Added clock item");
			result = true;
			// Starting the cooldown here means asking this method has a side effect, so it must be
			// called only once per generated cake.
			mLastTimeWeGotClockItemCounter = AppConfigurationScript.TIME_LEFT_FOR_CLOCK_COUNTER;
		}
		return result;
	}
	
	/// <summary>
	/// Setting the current state again does nothing, so entry actions such as starting a game never
	/// run twice.
	/// </summary>
	void SetGameState (GameStateEnum newGameState)
	{
		if (newGameState != mGameState)
		{
			Debug.Log ("Changing game state from " + mGameState + " to " + newGameState);
			
			// Change state
			switch (newGameState)
			{
			case GameStateEnum.MainMenu:
				mMenuCanvasAnimator.Play ("MenuUpAnimation");
				mGameCanvas.enabled = false;
				mPauseCanvas.enabled = false;
				mGameOverCanvas.enabled = false;
				mShopCanvas.enabled = false;
				mQuestionCanvas.enabled = false;
				mSettingsCanvas.enabled = false;
                mMenuCanvasScript.ShowSettingsButton(true);
                Singleton<AudioManager>.Instance.SetBackgroundMusicVolume (AppConfigurationScript.MUSIC_VOLUME_REGULAR);
				break;
			case GameStateEnum.PlayGame:
				mGameCanvas.enabled = true;
				mPauseCanvas.enabled = false;
				mGameOverCanvas.enabled = false;
				mShopCanvas.enabled = false;
				mQuestionCanvas.enabled = false;
                mMenuCanvasScript.ShowSettingsButton(false);
                Singleton<AudioManager>.Instance.SetBackgroundMusicVolume (AppConfigurationScript.MUSIC_VOLUME_DURING_GAME);
				// Code that depends only if we are came from main menu or from game over
				if (mGameState == GameStateEnum.MainMenu || mGameState == GameStateEnum.GameOver)
				{
					mMenuCanvasAnimator.Play ("MenuDownAnimation");
					// A new game starts only when coming from the menu or game over; coming from
					// pause just resumes.
					StartCoroutine (StartGame());
				}
				// We were in pause
				else if (mGameState == GameStateEnum.PauseGame)
				{
					EventManagerScript.TriggerEvent ("event_gameResumed", null);
				}
				break;
			case GameStateEnum.PauseGame:
				mGameCanvas.enabled = true;
				mPauseCanvas.enabled = true;
				mGameOverCanvas.enabled = false;
				mShopCanvas.enabled = false;
				mQuestionCanvas.enabled = false;
                mMenuCanvasScript.ShowSettingsButton(false);
                Singleton<AudioManager>.Instance.SetBackgroundMusicVolume (AppConfigurationScript.MUSIC_VOLUME_REGULAR);
				EventManagerScript.TriggerEvent ("event_gamePaused", null);
				// Update buttons
				PauseCanvasScript pcs = mPauseCanvas.gameObject.GetComponent<PauseCanvasScript> ();
				pcs.UpdateButtonsState ();
				break;
			case GameStateEnum.GameOver:
				mMenuCanvasAnimator.Play ("MenuUpAnimation");
				mGameCanvas.enabled = false;
				mPauseCanvas.enabled = false;
				mGameOverCanvas.enabled = true;
				mShopCanvas.enabled = false;
				mQuestionCanvas.enabled = false;
                mMenuCanvasScript.ShowSettingsButton(false);
                Singleton<AudioManager>.Instance.SetBackgroundMusicVolume (AppConfigurationScript.MUSIC_VOLUME_REGULAR);
				break;
			case GameStateEnum.Shop:
				mMenuCanvasAnimator.Play ("MenuDownAnimation");
				mGameCanvas.enabled = false;
				mPauseCanvas.enabled = false;
				mGameOverCanvas.enabled = false;
				mShopCanvas.enabled = true;
				mQuestionCanvas.enabled = false;
                mMenuCanvasScript.ShowSettingsButton(false);
				EventManagerScript.TriggerEvent ("event_resetChef", null);
				break;
			case GameStateEnum.AskBeforeQuit:
				mQustionCanvasScript.SetQuestionType (QuestionCanvasScript.QuestionTypeEnum.AreYouSureToQuit);
				mGameCanvas.enabled = false;
				mPauseCanvas.enabled = false;
				mGameOverCanvas.enabled = false;
				mShopCanvas.enabled = false;
				mQuestionCanvas.enabled = true;
                mMenuCanvasScript.ShowSettingsButton(false);
				break;
			case GameStateEnum.ShowMessage:
				// Shows the dialog on top of the current screen without hiding other canvases; the
				// message type must already be set.
				mQuestionCanvas.enabled = true;
                mMenuCanvasScript.ShowSettingsButton(false);
				break;
			case GameStateEnum.SettingsScreen:
				mSettingsCanvas.enabled = true;
                mMenuCanvasScript.ShowSettingsButton(false);
				SettingsCanvasScript scs = mSettingsCanvas.gameObject.GetComponent<SettingsCanvasScript> ();
				scs.UpdateButtonsState ();
				break;
			}
			
			// Update to the new state
			mPreviousGameState = mGameState;
			mGameState = newGameState;
		}
	}
	
	/// <summary>
	/// Records best scores, totals, max level, saves and reports; it only runs while a game is
	/// playing, so a second end call in one game is rejected.
	/// </summary>
	void EndGame (Constants.GameOverReasonsEnum gameOverReason)
	{
		if (mGameState == GameStateEnum.PlayGame)
		{
			// Play some sound effect
			if (gameOverReason == Constants.GameOverReasonsEnum.HitOnHead)
			{
				Singleton<AudioManager>.Instance.playHitOnHead ();
			}
			else if (gameOverReason == Constants.GameOverReasonsEnum.TimeOver)
			{
				Singleton<AudioManager>.Instance.playBuzzer ();
			}

			// Check if we should update data if cakes
			if (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults)
			{
				if (Singleton<GameDataScript>.Instance.bestScoreAdults < Singleton<GameDataScript>.Instance.currentGameScore)
				{
					Singleton<GameDataScript>.Instance.bestScoreAdults = Singleton<GameDataScript>.Instance.currentGameScore;
				}
			}
			else 
			{
				if (Singleton<GameDataScript>.Instance.bestScoreKids < Singleton<GameDataScript>.Instance.currentGameScore)
				{
					Singleton<GameDataScript>.Instance.bestScoreKids = Singleton<GameDataScript>.Instance.currentGameScore;
				}
			}

			// Update the amount of cakes that user hit
			int maxLevelBeforeThisGame = Singleton<GameDataScript>.Instance.maxLevelReached;
			// Totals before this game are kept so each achievement fires only on the game that
			// crosses its threshold, e.g. 990 to 1010 passes 1000.
			int numOfCakesBeforAddingMoreCakes = Singleton<GameDataScript>.Instance.totalCakes;
			Singleton<GameDataScript>.Instance.totalCakes += mTotalCakesHit;
			
			// Update level
			if (Singleton<GameDataScript>.Instance.maxLevelReached < Singleton<GameDataScript>.Instance.currentGameLevel)
			{
				Singleton<GameDataScript>.Instance.maxLevelReached = Singleton<GameDataScript>.Instance.currentGameLevel;
			}

			// Save changes of data
			Singleton<GameDataScript>.Instance.SaveData ();

			// Report to achievments and google play leaderboard
			if (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults)
			{
				// Leaderboards and achievements are reported only in adults mode.
				Singleton<SocialServicesHelper>.Instance.UpdateLeaderboardData (Singleton<GameDataScript>.Instance.bestScoreAdults, Singleton<GameDataScript>.Instance.totalCakes);
				
				// Achievments of number of cakes
				if (numOfCakesBeforAddingMoreCakes < 1000 && Singleton<GameDataScript>.Instance.totalCakes >= 1000)
				{
					Singleton<SocialServicesHelper>.Instance.MarkAchievment (Constants.ACHIEVMENT_HAPPY_1000__ID);
				}
				
				if (numOfCakesBeforAddingMoreCakes < 10000 && Singleton<GameDataScript>.Instance.totalCakes >= 10000)
				{
					Singleton<SocialServicesHelper>.Instance.MarkAchievment (Constants.ACHIEVMENT_HAPPY_10000__ID);
				}
				
				if (numOfCakesBeforAddingMoreCakes < 100000 && Singleton<GameDataScript>.Instance.totalCakes >= 100000)
				{
					Singleton<SocialServicesHelper>.Instance.MarkAchievment (Constants.ACHIEVMENT_HAPPY_100000__ID);
				}
				
				if (numOfCakesBeforAddingMoreCakes < 1000000 && Singleton<GameDataScript>.Instance.totalCakes >= 1000000)
				{
					Singleton<SocialServicesHelper>.Instance.MarkAchievment (Constants.ACHIEVMENT_HAPPY_1000000__ID);
				}
				
				// Achievment for level
				if (maxLevelBeforeThisGame < 10 && Singleton<GameDataScript>.Instance.maxLevelReached >= 10)
				{
					Singleton<SocialServicesHelper>.Instance.MarkAchievment (Constants.ACHIEVMENT_CHEF_MINION__ID);
				}
				
				if (maxLevelBeforeThisGame < 15 && Singleton<GameDataScript>.Instance.maxLevelReached >= 15)
				{
					Singleton<SocialServicesHelper>.Instance.MarkAchievment (Constants.ACHIEVMENT_CHEF__ID);
				}
				
				if (maxLevelBeforeThisGame < 20 && Singleton<GameDataScript>.Instance.maxLevelReached >= 20)
				{
					Singleton<SocialServicesHelper>.Instance.MarkAchievment (Constants.ACHIEVMENT_CHEF_MASTER__ID);
				}
			}

			// Change state
			SetGameState (GameStateEnum.GameOver);
			// The event is sent after the state change, so listeners see the game-over screen as
			// active.
			EventManagerScript.TriggerEvent ("event_gameOver", gameOverReason);
		}
		else
		{
			Debug.LogError ("Wrong state, can not end game that is not running");
		}
	}
	
	/// <summary>
	/// Returns the collected cake to the pool and adds a new one, so the number of active cakes
	/// stays the same.
	/// </summary>
	public void OnCakeCollectedEvent (GameObject cakeCollected)
	{
		// Move to free list
		MoveCakeToFreeList (cakeCollected);
		
		// Add cake
		AddCake ();
		
		// Update score
		Singleton<GameDataScript>.Instance.currentGameScore++;
		
		// Event
		EventManagerScript.TriggerEvent ("event_chefHitCake", null);
	}
	
	void OnChefFinishAction (object obj)
	{
		// Chef is free to make more actions
		mChefIsInAction = false;
	}
	
	void OnTimeOver (object obj)
	{
		EndGame (Constants.GameOverReasonsEnum.TimeOver);
	}	
	
	void OnCakeLandedOnGround (object obj)
	{
		// The landed cake becomes the one the next hit acts on.
		mCakeOnGround = (GameObject)obj;
		CakeScript cs = mCakeOnGround.GetComponent<CakeScript> ();
		if (cs.cakeData.isToolVisible)
		{
			// Chef can not be on the same direction of tool
			if ((cs.cakeData.rightDirection && !Singleton<GameDataScript>.Instance.chefIsLeftPosition) ||
			    (!cs.cakeData.rightDirection && Singleton<GameDataScript>.Instance.chefIsLeftPosition))
			{
				EndGame (Constants.GameOverReasonsEnum.HitOnHead);
			}
		}
		
		if (cs.cakeData.extraItem != CakeData.ExtraItemEnum.None)
		{
			// Do we gonna take the cake or not?
			if ((cs.cakeData.rightDirection && Singleton<GameDataScript>.Instance.chefIsLeftPosition) ||
			    (!cs.cakeData.rightDirection && !Singleton<GameDataScript>.Instance.chefIsLeftPosition))
			{
				// Update logic
				CheckExtraItemHelper (cs);
			}
		}
	}
	
	void OnFailedToSigninToGoogle (object obj)
	{
		if (mGameState == GameStateEnum.MainMenu)
		{
			mQustionCanvasScript.SetQuestionType (QuestionCanvasScript.QuestionTypeEnum.FailedToLoginToGoogle);
			SetGameState (GameStateEnum.ShowMessage);
		}
	}
	
	void MoveCakeToFreeList (GameObject cakeObject)
	{
		lock (listLock)
		{
			CakeScript cs = cakeObject.GetComponent<CakeScript>();
			cs.ResetCake ();
			// Remove does nothing if the object is not in the used list, so the cake is still
			// reset and added to the free list.
			usedCakeObjects.Remove (cakeObject);
			freeCakeObjects.Add (cakeObject);
		}
	}

	

	
	// UI events
	public void OnUIPauseButtonPressed ()
	{
		SetGameState (GameStateEnum.PauseGame);
		Singleton<AudioManager>.Instance.playClickSound ();
	}
	
	public void OnUIStartGameButtonPressed ()
	{
		// Start game
		SetGameState (GameStateEnum.PlayGame);
		Singleton<AudioManager>.Instance.playClickSound ();
	}
	
	public void OnUILeftButtonPressed ()
	{
		OnUIButtonPressedHelper (false);
	}
	
	public void OnUIRightButtonPressed ()
	{
		OnUIButtonPressedHelper (true);
	}
	
	
	public void OnUIMiddleButtonPressed ()
	{
		// The middle button hits toward the side opposite the chef.
		OnUIButtonPressedHelper (!Singleton<GameDataScript>.Instance.chefIsLeftPosition);
	}

	void OnUIButtonPressedHelper (bool IsRight)
	{
		// Check state
		if (!mChefIsInAction &&
		    mGameState == GameStateEnum.PlayGame &&
		    mCakeOnGround != null)
		{
			// Event for script tutorial
			if (Singleton<GameDataScript>.Instance.currentGameScore == 0)
			{
				EventManagerScript.TriggerEvent ("event_firstHit", null);
			}
			
			// Increase hit counter
			mTotalCakesHit++;
			
			// Check if the chef is in the selected position
			bool actionOnOppositeSideToChef = IsRight ? Singleton<GameDataScript>.Instance.chefIsLeftPosition : !Singleton<GameDataScript>.Instance.chefIsLeftPosition;
			
			// Chef is not free, he is participating into action
			mChefIsInAction = true;
			
			// Event
            EventManagerScript.TriggerEvent ("event_chefMakeAction", IsRight);
			
			// Get cake data
			CakeScript cs = mCakeOnGround.GetComponent<CakeScript> ();
			// Hitting across from the chef's side when a tool is showing ends the game.
			if (cs.cakeData.isToolVisible && actionOnOppositeSideToChef)
			{
				EndGame (Constants.GameOverReasonsEnum.HitOnHead);
			}
			else 
			{
				// Check if we are getting new extra item
				if (cs.cakeData.extraItem != CakeData.ExtraItemEnum.None)
				{
					// Do we gonna take the cake or not?
					if ((cs.cakeData.rightDirection && Singleton<GameDataScript>.Instance.chefIsLeftPosition) ||
					    (!cs.cakeData.rightDirection && !Singleton<GameDataScript>.Instance.chefIsLeftPosition))
					{
						// Update logic
						CheckExtraItemHelper (cs);
					}
				}

				// Push cake
				mCakeOnGround = null;
				cs.PushCake (IsRight);
				Singleton<AudioManager>.Instance.PlayCakeHit ();
			}
		}
	}

	void CheckExtraItemHelper (CakeScript cakeScript)
	{
		// Did we get star item?
		if (cakeScript.cakeData.extraItem == CakeData.ExtraItemEnum.Star)
		{
			Debug.Log ("Player got star item! (from cake index = " + cakeScript.cakeData.index + ")");
			
			// Start star animation
			cakeScript.PlayStarsEffect ();

			// Update timer
			EventManagerScript.TriggerEvent ("event_GotStarItem", AppConfigurationScript.EXTRA_POINTS_FOR_STAR_COLLECT);
		}
		// Did we get clock item?
		else if (cakeScript.cakeData.extraItem == CakeData.ExtraItemEnum.Clock)
		{
			Debug.Log ("Player got clock item! (from cake index = " + cakeScript.cakeData.index + ")");
			
			// Start animation
			cakeScript.GotClockItem ();
			
			// Play sound effect
			Singleton<AudioManager>.Instance.playTimeUpSound ();

			// Update timer
			EventManagerScript.TriggerEvent ("event_GotClockItem", AppConfigurationScript.EXTRA_TIME_FOR_CLOCK_ITEM);
		}
	}
	
	public void OnUIResumeGameButtonPressed ()
	{
		// Start game
		SetGameState (GameStateEnum.PlayGame);
		Singleton<AudioManager>.Instance.playClickSound ();
	}
	
	public void OnUIGameOverOkButtonPressed ()
	{
		// Back to main menu
		SetGameState (GameStateEnum.MainMenu);
		Singleton<AudioManager>.Instance.playClickSound ();
	}

	public void OnUIShopButtonPressed ()
	{
		// Open shop screen
		SetGameState (GameStateEnum.Shop);
		Singleton<AudioManager>.Instance.playClickSound ();
	}
	
	public void OnUIChefSelectedPressed ()
	{
		// Close shop screen
		SetGameState (GameStateEnum.MainMenu);
		Singleton<AudioManager>.Instance.playClickSound ();
	}
	
	public void OnUIQuestionLeftButtonPressed ()
	{
		// Application.Quit has no effect in the editor.
		Application.Quit ();
		Singleton<AudioManager>.Instance.playClickSound ();
	}
	
	public void OnUIQuestionRightButtonPressed ()
	{
		// The question dialog goes back to the state that was active before it opened.
		SetGameState (mPreviousGameState);
		Singleton<AudioManager>.Instance.playClickSound ();
	}
	
	public void OnUIQuestionCenterButtonPressed ()
	{
		SetGameState (mPreviousGameState);
		Singleton<AudioManager>.Instance.playClickSound ();
	}
	
	public void OnUIShowLeaderboard ()
	{
		Singleton<SocialServicesHelper>.Instance.ShowLeaderboard ();
	}
	
	public void OnUISettingsOkPressed ()
	{
		SetGameState (GameStateEnum.MainMenu);
		Singleton<AudioManager>.Instance.playClickSound ();
	}

	public void OnUISettingButtonPressed()
	{
		// A press opens settings in adults mode
		if (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults)
		{
			SetGameState (GameStateEnum.SettingsScreen);
			Singleton<AudioManager>.Instance.playClickSound ();
		}
	}

	/// <summary>
	/// Kids mode needs a long press to open settings; the down time is recorded here.
	/// </summary>
	public void OnUISettingButtonDown()
	{
		// Button pressed only in Kids mode
		if (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Kids)
		{
			mSettingsButtonDownTime = Time.time;
		}
	}

	public void OnUISettingButtonUp()
	{
		// Button pressed only in Kids mode
		if (Singleton<GameDataScript>.Instance.workingMode == GameDataScript.WorkingModeEnum.Kids)
		{
			// Check if it long press
			float durationOfButtonPress = Time.time - mSettingsButtonDownTime;
			// Pressing longer than TIME_TO_GET_INTO_SETTINGS seconds opens settings; shorter shows
			// a message.
			if (durationOfButtonPress > AppConfigurationScript.TIME_TO_GET_INTO_SETTINGS)
			{
				// long press
				SetGameState (GameStateEnum.SettingsScreen);
			}
			else 
			{
				// Short press opens kids mode message
				mMenuCanvasAnimator.Play ("ShowMessageAnimation");
			}
			Singleton<AudioManager>.Instance.playClickSound ();
		}
	}

	public void OnUISettingsHomeButtonPressed()
	{
		// Back to main screen
		SetGameState (GameStateEnum.MainMenu);
		Singleton<AudioManager>.Instance.playClickSound ();
	}
}
