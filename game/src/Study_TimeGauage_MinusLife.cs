/*
 * Plays a one-second punch-scale animation on its own GameObject as soon as it starts, then
 * destroys that object.
 */
using UnityEngine;
using System.Collections;

public class Study_TimeGauage_MinusLife : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine("PunchIcon");	
	}
	
	IEnumerator PunchIcon () {
		iTween.PunchScale(
			gameObject,
			iTween.Hash(
				"x", 1,
				"y", 1,
				"time", 1f
			)
		);
		// The wait matches the tween's 1f time, so the object is removed only after the punch has
		// played.
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}
}
