/*
 * Drives one pooled cake: it drops from above the screen onto the stack, and flies sideways off
 * screen when pushed. ConfigureCake reads the shared cakeData to set the sprites, collider, facing
 * and position, then turns on gravity. PushCake switches the body to horizontal motion, and Update
 * reports the cake to the game manager once it leaves the screen. ResetCake parks it above the
 * screen again.
 */
using UnityEngine;

public class CakeScript : MonoBehaviour {

	//** Game Objects ** //
	private Rigidbody2D mCakeRidgidbody;
	private SpriteRenderer mCakeSpriteRenderer;
	private SpriteRenderer mToolSpriteRenderer;
	private BoxCollider2D mCakeBoxCollider;
	private GameManagerScript mGameManagerScript;
	private SpriteRenderer mStarSprite;
	private SpriteRenderer mClockSprite;

	[HideInInspector]
	public CakeData cakeData;

	/// <summary>
	/// Created in Awake rather than Start so other scripts can fill cakeData before this object's
	/// Start runs.
	/// </summary>
	void Awake(){
		cakeData = new CakeData ();
	}

	// Use this for initialization
	void Start () {
		mCakeRidgidbody = GetComponent<Rigidbody2D> ();
		mCakeRidgidbody.isKinematic = true;
		// Parks the cake at 1920 / 100 * 2 = 38.4 units, well above the visible area, while it is
		// kinematic.
		transform.localPosition = new Vector2 (0.0f, AppConfigurationScript.SCREEN_HEIGHT / 100f * 2);

		SpriteRenderer[] allSpriteRenderes = GetComponentsInChildren<SpriteRenderer>();
		for (int i = 0; i < allSpriteRenderes.Length; i++) {
			if (allSpriteRenderes [i].name == "Cake") {
				mCakeSpriteRenderer = allSpriteRenderes [i];
				mCakeBoxCollider = allSpriteRenderes[i].GetComponent<BoxCollider2D> ();
			} else if (allSpriteRenderes [i].name == "Tool") {
				mToolSpriteRenderer = allSpriteRenderes [i];
			} else if (allSpriteRenderes [i].name == "StarItem") {
				mStarSprite = allSpriteRenderes [i];
			} else if (allSpriteRenderes [i].name == "ClockItem") {
				mClockSprite = allSpriteRenderes [i];
			}
		}//for
		mGameManagerScript = GameObject.Find("AllScripts").GetComponent<GameManagerScript> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (cakeData.isFlying) {
			// The full screen width in units (1080 / 100 = 10.8), so a flying cake is collected only
			// well past either edge.
			float screenWidth = AppConfigurationScript.SCREEN_WIDTH/100f;
			if (gameObject.transform.localPosition.x < -screenWidth || gameObject.transform.localPosition.x > screenWidth) {
				mGameManagerScript.OnCakeCollectedEvent (gameObject);
			}
		}
	}

	public void ConfigureCake(){
		mCakeSpriteRenderer.sprite = GameManagerScript.cakeSprites[cakeData.cakeIndex];

		// A particle system left over from this cake's previous star effect goes back to the pool
		// before the cake is reused.
		if (cakeData.starsParticleSystem != null) {
			Singleton<StarsEffectScript>.Instance.RecycleParticleSystem (cakeData.starsParticleSystem);
			cakeData.starsParticleSystem = null;
		}

		if (cakeData.isToolVisible) {
			mToolSpriteRenderer.enabled = true;
			mToolSpriteRenderer.sprite = GameManagerScript.toolSprites [cakeData.toolIndex];
			float width = mToolSpriteRenderer.bounds.size.x;
			// Puts the tool's left edge at 90 percent of the half screen width, -(1080 / 200) *
			// 0.9 = -4.86 units; adding half the tool width moves its centre inside that edge.
			float x = -(AppConfigurationScript.SCREEN_WIDTH / 200f) * 0.9f + width / 2f ;
			mToolSpriteRenderer.gameObject.transform.localPosition = new Vector2 (x, mToolSpriteRenderer.gameObject.transform.localPosition.y);
		} else {
			mToolSpriteRenderer.enabled = false;
		}

		//Set order in layer:
		mCakeSpriteRenderer.sortingOrder = cakeData.orderInLayer;

		//Set bottom collider
		float cakeHeight = mCakeSpriteRenderer.bounds.size.y;
		mCakeBoxCollider.enabled = true;
		// With 0.2 and a cake 2 units high, the collider is 1.6 high and offset down by 0.2, so it
		// spans the lower part and leaves the top 0.4 uncovered.
		mCakeBoxCollider.size = new Vector2(mCakeSpriteRenderer.bounds.size.x, cakeHeight * (1 - AppConfigurationScript.AREA_SIZE_TO_DUPLICATE_IN_CAKE));
		mCakeBoxCollider.offset = new Vector2(0 , -cakeHeight * AppConfigurationScript.AREA_SIZE_TO_DUPLICATE_IN_CAKE / 2);

		//Set cake flip orientation
		transform.localScale = new Vector2 (cakeData.rightDirection ? -1 : 1, transform.localScale.y);

		//Set position
		transform.localPosition = new Vector2(0, AppConfigurationScript.SCREEN_HEIGHT / 200f + mCakeSpriteRenderer.bounds.size.y);

		//Set gravity
		mCakeRidgidbody.isKinematic = false;

		//Set visible star
		mStarSprite.enabled = cakeData.extraItem == CakeData.ExtraItemEnum.Star;

		//Set visible clock
		mClockSprite.enabled = cakeData.extraItem == CakeData.ExtraItemEnum.Clock;
		// Freezing X keeps the falling cake on a vertical line; PushCake later swaps this for a Y
		// freeze.
		mCakeRidgidbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
	}

	public void ResetCake(){
		mCakeRidgidbody.isKinematic = true;
		cakeData.isFlying = false;
		transform.localPosition = new Vector2(0, AppConfigurationScript.SCREEN_HEIGHT/100);
	}

	public void PushCake(bool directionRight){
		mCakeRidgidbody.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
		Vector2 push = Vector2.right * AppConfigurationScript.CAKE_PUSH_FORCE;
		// With the collider off, the flying cake no longer touches the stack; Update then watches
		// its x position.
		mCakeBoxCollider.enabled = false;
		cakeData.isFlying = true;
		//If the cake is arriving from right, then we change force direction
		if (directionRight) {
			push *= -1;
		}
		mCakeRidgidbody.AddForce (push);
	}

	public void PlayStarsEffect(){
		ParticleSystem ps = Singleton<StarsEffectScript> .Instance.GetParticleSystem ();
		// The pool can return null; in that case only the sound plays, and the star is still
		// cleared.
		if (ps != null) {
			ps.gameObject.transform.position = mStarSprite.gameObject.transform.position;
			ps.gameObject.SetActive (true);
			cakeData.starsParticleSystem = ps;
		}
		Singleton<AudioManager>.Instance.playStarsSound ();
		cakeData.extraItem = CakeData.ExtraItemEnum.None;
		mStarSprite.enabled = false;
	}

	public void GotClockItem(){
		cakeData.extraItem = CakeData.ExtraItemEnum.None;
		mClockSprite.enabled = false;
	}
}
