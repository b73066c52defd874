/*
 * Shows the player's chef and reacts to game events raised through EventManagerScript. Start loads
 * the chef's sprites, records the starting position and registers four handlers. An action flips
 * the chef to the requested side and shows the action sprite briefly, and a reset restores the
 * normal sprite and the left side. A game over caused by a hit on the head starts a looping
 * knockout animation that Update runs, and a chef change reloads the sprites. Side changes are
 * mirrored into GameDataScript.chefIsLeftPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChefScript : MonoBehaviour {

	private GameObject mChefGameObject;
	private SpriteRenderer mChefSpriteRenderer;
	private Sprite mChefNormalSprite;
	private Sprite mChefActionSprite;
	private Sprite[] mChefKnockOut;
	private bool mShowKnockOutAnimation;
	private int mCurrentKnockOutIndex;
	private float mKnowOutTimeFrameCounter;

	private Vector2 mChefOriginalPosition;

	// Use this for initialization
	void Start () {
		//GetGameObjects:
		mChefGameObject = GameObject.Find("ChefImage");
		mChefSpriteRenderer = mChefGameObject.GetComponent<SpriteRenderer> ();

		LoadChefImages ();

		// Saved so OnResetChef can undo the move that OnGameOver makes for the knockout.
		mChefOriginalPosition = gameObject.transform.localPosition;

		//Start all events:
		EventManagerScript.StartListening ("event_resetChef", OnResetChef);
		EventManagerScript.StartListening ("event_chefMakeAction", OnChefMakeAction);
		EventManagerScript.StartListening ("event_gameOver", OnGameOver);
		EventManagerScript.StartListening ("event_chefChanged", OnChefChaged);
	}

	private void LoadChefImages(){
		Debug.Log ("Loading chef index # " + Singleton<GameDataScript>.Instance.currentChefIndex);
		// Resource names use the zero-based index plus one: index 0 loads chef-1_normal,
		// chef-1_action and chef-1_knock_0 through chef-1_knock_5.
		string chef = "chef-" + (Singleton<GameDataScript>.Instance.currentChefIndex + 1) + "_";
		mChefNormalSprite = Resources.Load (chef + "normal", typeof(Sprite)) as Sprite;
		mChefActionSprite = Resources.Load (chef + "action", typeof(Sprite)) as Sprite;

		mChefKnockOut = new Sprite[6];
		for(int i = 0; i < 6; i++){
			mChefKnockOut[i] = Resources.Load (chef + "knock_"+i, typeof(Sprite)) as Sprite;
		}

		mChefSpriteRenderer.sprite = mChefNormalSprite;
	}
	
	// Update is called once per frame
	void Update () {
		if (mShowKnockOutAnimation) {
			mKnowOutTimeFrameCounter += Time.deltaTime;
			if (mKnowOutTimeFrameCounter > AppConfigurationScript.CHEF_KNOCKOUT_FRAME_TIME) {
				mKnowOutTimeFrameCounter = 0f;
				mChefSpriteRenderer.sprite = mChefKnockOut [mCurrentKnockOutIndex];
				mCurrentKnockOutIndex++;
				// Wraps to the first knockout frame, so the six frames repeat until a reset clears
				// the flag.
				if (mCurrentKnockOutIndex == mChefKnockOut.Length) {
					mCurrentKnockOutIndex = 0;
				}
			}
		}
	}

	//** Events ** //
	void OnResetChef(object obj){
		mShowKnockOutAnimation = false;
		mChefSpriteRenderer.sprite = mChefNormalSprite;
		if (mChefGameObject.transform.localPosition.x > 0) {
			mChefGameObject.transform.localPosition = new Vector2 (-mChefGameObject.transform.localPosition.x, mChefGameObject.transform.localPosition.y);
			mChefGameObject.transform.localScale = new Vector2 (1, 1);
			Singleton<GameDataScript>.Instance.chefIsLeftPosition = true;
		}
		gameObject.transform.localPosition = mChefOriginalPosition;
	}

	void OnChefMakeAction(object obj){
		// The payload must be a boxed bool; true moves the image to the positive-x side, mirrors
		// it with scale -1 and records the chef as not on the left.
		bool isLeftDirection = (bool)obj;
		if (isLeftDirection) {
			if (mChefGameObject.transform.localPosition.x < 0) {
				mChefGameObject.transform.localPosition = new Vector2 (-mChefGameObject.transform.localPosition.x, mChefGameObject.transform.localPosition.y);
				mChefGameObject.transform.localScale = new Vector2 (-1, 1);
				Singleton<GameDataScript>.Instance.chefIsLeftPosition = false;
			}
		} else {
			if (mChefGameObject.transform.localPosition.x > 0) {
				mChefGameObject.transform.localPosition = new Vector2 (-mChefGameObject.transform.localPosition.x, mChefGameObject.transform.localPosition.y);
				mChefGameObject.transform.localScale = new Vector2 (1, 1);
				Singleton<GameDataScript>.Instance.chefIsLeftPosition = true;
			}
		}
		StartCoroutine (MakeAction ());
	}

	void OnGameOver(object obj){
		Constants.GameOverReasonsEnum reason = (Constants.GameOverReasonsEnum)obj;
		if (reason == Constants.GameOverReasonsEnum.HitOnHead) {
			mCurrentKnockOutIndex = 0;
			// Presetting the counter to one frame time makes the first knockout frame appear on
			// the next Update instead of after a delay.
			mKnowOutTimeFrameCounter = AppConfigurationScript.CHEF_KNOCKOUT_FRAME_TIME;
			this.gameObject.transform.localPosition = new Vector2 (Singleton<GameDataScript> .Instance.chefIsLeftPosition ? -4 : 4, -7f);
			mShowKnockOutAnimation = true;
		}
	}

	void OnChefChaged(object obj){
		LoadChefImages ();
	}

	//** Coroutins ** //
	private IEnumerator MakeAction(){
		mChefSpriteRenderer.sprite = mChefActionSprite;
		yield return new WaitForSeconds (AppConfigurationScript.CHEF_MAKE_HIT_DELAY);
		mChefSpriteRenderer.sprite = mChefNormalSprite;
		// Raised after CHEF_MAKE_HIT_DELAY (0.1 s), once the action sprite has been replaced by
		// the normal one.
		EventManagerScript.TriggerEvent ("event_chefFinishAction", null);
	}
}
