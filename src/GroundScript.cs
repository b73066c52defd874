/*
 * Raises event_cakeLandedOnGround with the colliding object whenever a 2D collision begins.
 */
using UnityEngine;

public class GroundScript : MonoBehaviour {

	void OnCollisionEnter2D (Collision2D coll) {
		EventManagerScript.TriggerEvent("event_cakeLandedOnGround", coll.gameObject);
	}
}
