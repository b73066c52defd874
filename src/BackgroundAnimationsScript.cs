/*
 * Plays three decorative background animations at random intervals, forever. Start finds the child
 * Animators by object name and launches one endless coroutine per animator. The spider and mouse
 * box coroutines alternate between an opening or up state and its closing or down state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundAnimationsScript : MonoBehaviour {

	private Animator mMouseBoxAnimator;
	private Animator mSittingMouseAnimator;
	private Animator mSpiderAnimator;

	// Use this for initialization
	void Start () {
		// An animator whose object name matches none of the three names stays null, and its
		// coroutine then fails on its first Play call.
		Animator[] animations = gameObject.GetComponentsInChildren<Animator>();
		for(int i = 0; i < animations.Length; i++) {
			if (animations [i].name == "MouseBox") {
				mMouseBoxAnimator = animations [i];
			} else if (animations [i].name == "SittingMouse") {
				mSittingMouseAnimator = animations [i];
			} else if (animations [i].name == "Spider") {
				mSpiderAnimator = animations [i];
			}
		}//for

		StartCoroutine (SittingMouseAnimation ());
		StartCoroutine (SpiderAnimation ());
		StartCoroutine (MouseBoxAnimation ());
	}

	private IEnumerator SittingMouseAnimation(){
		while (true) {
			// The integer overload of Random.Range excludes the upper bound, so the wait is 2, 3
			// or 4 whole seconds.
			float randomTime = Random.Range (2, 5);
			yield return new WaitForSeconds (randomTime);
			mSittingMouseAnimator.Play ("StubMouseAnimation");
			mSittingMouseAnimator.Play ("SittingMouseAnimation");
		}
	}

	private IEnumerator SpiderAnimation(){
		while (true) {
			float randomTime = Random.Range (5, 10);
			yield return new WaitForSeconds (randomTime);
			mSpiderAnimator.Play ("SpiderUpAnimation");
			randomTime = Random.Range (5, 10);
			yield return new WaitForSeconds (randomTime);
			mSpiderAnimator.Play ("SpiderDownAnimation");
		}
	}

	private IEnumerator MouseBoxAnimation(){
		while (true) {
			float randomTime = Random.Range (2, 5);
			yield return new WaitForSeconds (randomTime);
			mMouseBoxAnimator.Play ("MouseBoxAnimation");
			randomTime = Random.Range (2, 5);
			yield return new WaitForSeconds (randomTime);
			mMouseBoxAnimator.Play ("MouseBoxCloseAnimation");
		}
	}
}
