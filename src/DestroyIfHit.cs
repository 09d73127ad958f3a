/*
 * Sends a message once when a trigger collider touches this object after a short grace period,
 * then starts its removal through DestroyAfterTime.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(DestroyAfterTime))]
public class DestroyIfHit : MonoBehaviour {
	
	public GameObject messageReceiver;
	public string message;

	public float canHitAfter = 0.3f;
	public string ignoreTag = string.Empty;

	float bornTimeStamp = 0;
	GameObject myGameObject;
	bool isHit = false;

	void Awake() {
		bornTimeStamp = Time.time;
		myGameObject = this.gameObject;
	}

	void OnSpawned() {
		isHit = false;
	}

	void OnEnable() {
		StartCoroutine(Init());
	}

	IEnumerator Init() {
		// Waits a frame after enabling before restarting the grace timer and clearing the hit
		// flag.
		yield return null;
		bornTimeStamp = Time.time;
		isHit = false;
	}

	void OnTriggerStay(Collider col) {
		Hit(col);
	}

	void Hit(Collider col) {
		// Colliders tagged ignoreTag are skipped; without a receiver the message goes to the
		// gameplay object with the hit transform.
		if(!isHit &&
		   Time.time - bornTimeStamp >= canHitAfter &&
		   col.tag != ignoreTag
		   )	// ignore hit oneself by tag
		{
			if(messageReceiver == null) {
				if(myGameObject.activeSelf && GameplayLogic.gamePlayObject != null) {
					GameplayLogic.gamePlayObject.SendMessage(message, col.transform);
				}
			}
			else {
				messageReceiver.SendMessage(message,col.transform);
			}
			this.SendMessage("MyDestroy");
			isHit = true;
		}
	}
}
