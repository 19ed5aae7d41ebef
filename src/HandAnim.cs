/*
 * Plays a two-frame tap on a spawned hand copy and then destroys it. Hand1 shows for 0.2 seconds,
 * then Hand2 for 0.2 seconds.
 */
using UnityEngine;
using System.Collections;

public class HandAnim : MonoBehaviour {

	private Transform hand1;
	private Transform hand2;

	// Use this for initialization
	void Awake () {
		hand1 = this.transform.FindChild("Hand1");
		hand2 = this.transform.FindChild("Hand2");

		hand2.gameObject.SetActive(false);
	}

	void Start() {
		StartCoroutine(ShowHand());
	}

	/// <summary>
	/// Destroying the object when disabled removes a copy whose coroutine was stopped by
	/// deactivation, so it is not left half-played.
	/// </summary>
	void OnDisable() {
		GameObject.Destroy(this.gameObject);
	}
	
	IEnumerator ShowHand() {
		yield return new WaitForSeconds(0.2f);
		hand1.gameObject.SetActive(false);
		hand2.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(0.2f);
		GameObject.Destroy(this.gameObject);
	}
}
