/*
 * Runs a grab-and-throw on the owning client only. While nothing is caught, each frame with
 * TryCatching at least 1 catches the first other collider on the owner's layer within radius and
 * tells both players. The first frame below 1 ends the attempt. After a catch, SpecialDoDamage
 * reaching 2 throws the player and removes this object.
 */
using UnityEngine;

public class FatherCatch : MonoBehaviour {
	public float radius = 0;
	PlayerControl myControl;
	bool isCatch;
	bool isThrow;
	PlayerControl catchPlayer;
	// Use this for initialization
	void OnEnable () {
		isCatch = false;
		isThrow = false;
		catchPlayer = null;

		myControl = GetComponentInChildren<BaseSkill>().myControl;
	}
	
	// Update is called once per frame
	void Update () {
		if(myControl.photonView.isMine) {
			if(!isCatch) {
				if(myControl.animator.GetFloat("TryCatching") >= 1.0f) {
					// The mask holds only the owner's own layer; for example, layer 8 gives 1 << 8
					// = 256.
					Collider[] colList = Physics.OverlapSphere(transform.position, radius, 1 <<myControl.gameObject.layer);
					foreach(Collider c in colList) {
						GameObject obj = c.gameObject;
						if(obj != myControl.gameObject) {
							Debug.Log("Catch " + obj.name);
							isCatch = true;
							catchPlayer = obj.GetComponent<PlayerControl>();
							catchPlayer.DoCatchedByFather(myControl.transform);

							myControl.DoFatherCatch(catchPlayer);
							break;
						}
					}
				} else {
					Destroy(gameObject);
				}
			} else if(isCatch && !isThrow){
				if(myControl.animator.GetFloat("SpecialDoDamage") >= 2.0f) {
					isThrow = true;
					// The throw force is AttackForceZ along the owner's forward plus AttackForceY
					// straight up.
					Vector3 force = myControl.animator.GetFloat("AttackForceZ")*myControl.transform.forward + myControl.animator.GetFloat("AttackForceY")*Vector3.up;
					catchPlayer.DoFatherThrowed(force);
					Destroy(gameObject);
				}
			}
		}
	}
}
