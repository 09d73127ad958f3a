using UnityEngine;
using System.Collections;

public class GuilotineProjectile : PrototypeSyncPosition {

	public float speed = 10f;
	
	public SpecialFx damageFx;
	
	[HideInInspector]
	public PlayerControl myControl;
	[HideInInspector]
	public float damage = 1;
	
	void OnEnable(){
		isInit = false;
		StartCoroutine(Init());
	}
	
	private bool isInit;
	IEnumerator Init(){
		yield return null;//delay for wait re-pos
		isInit = true;
	}
	
	void Update () {
		if (!isInit){
			return;
		}
		
		if (photonView.isMine){
			transform.position = transform.position + transform.forward*speed*Time.deltaTime;
		}
		
		//send sync
		UpdateMovement();
	}
	
	/// <summary>
	/// Damages every player it touches, teammates included, for as long as it flies.
	/// </summary>
	void OnTriggerEnter(Collider collider){
		// myControl is set only on the owner's copy; the other copies deal no damage.
		if (myControl != null && myControl.photonView.isMine && collider.gameObject != myControl.gameObject){
			PlayerControl target = collider.gameObject.GetComponent<PlayerControl>();
			if (target != null){
				myControl.DoDamage(target.photonView,damage,Vector3.zero,(int)PlayerControl.DamageType.FORCE);
				
				//damage fx
				damageFx.spawnTarget = myTransform;
				StartCoroutine(damageFx.Spawn());
			}
		}
	}
}
