/*
 * On start, the owning client imprisons this object's assigned player; OnDestroyAfter frees that
 * player if it is known.
 */
using UnityEngine;

public class RingPrison : MonoBehaviour {
	PlayerControl myControl;
	// Use this for initialization
	void Start () {
		myControl = GetComponentInChildren<BaseSkill>().myControl;
	
		if(myControl.photonView.isMine) {
			myControl.DoRingPrison();
		}
	}
	
	void OnDestroyAfter() {
		if(myControl != null)
			myControl.DoUnPrison();
	}
}
