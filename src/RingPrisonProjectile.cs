/*
 * Only the owning client moves this projectile forward at speed, while every client applies
 * UpdateMovement. When it touches any collider except the caster's, it imprisons a player if one
 * is there and sends MyDestroy.
 */
using UnityEngine;

public class RingPrisonProjectile : PrototypeSyncPosition {
	PlayerControl myControl;
	public float speed = 30.0f;
	public float radius = 30.0f;

	// Use this for initialization
	void Start () {
		myControl = GetComponentInChildren<BaseSkill>().myControl;
		// The trigger sphere takes its size from the radius field.
		GetComponent<SphereCollider>().radius = radius;
	}
	
	// Update is called once per frame
	void Update () {
		if(photonView.isMine) {
			myTransform.position += myTransform.forward*speed*Time.deltaTime;
		}
		UpdateMovement();
	}

	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject != myControl.gameObject) {
			GameObject obj = collider.gameObject;
			PlayerControl p = obj.GetComponent<PlayerControl>();
			if(p != null) {
				p.DoRingPrison();
			}
			//propergate destroy
			SendMessage("MyDestroy", SendMessageOptions.DontRequireReceiver);
		}
	}
}
