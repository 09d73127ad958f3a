/*
 * Moves an accelerating ball that explodes on its first contact. It starts moving on spawn when
 * isStartMoveOnSpawn is set, and otherwise only after StartMove. The owner advances it along its
 * forward axis at curSpeed, which grows by acc each second, and UpdateMovement syncs it.
 */
using UnityEngine;
using System.Collections;

public class LightningBall : PrototypeSyncPosition {

	public float speed = 4f;
	public float acc;
	private float curSpeed;
	private bool isMove;
	
	private PlayerControl myControl;
	
	public SpecialFx explodeFx;
	
	public bool isStartMoveOnSpawn;
	
	void OnEnable(){
		isInit = false;
		StartCoroutine(Init());
	}

	private bool isInit;
	IEnumerator Init(){
		yield return null;//delay for wait re-pos
		isInit = true;
		
		isMove = false;
		curSpeed = speed;
		
		isExplode = false;
		
		myControl = GetComponent<BaseSkill>().myControl;
		myTransform = transform;
	}
	
	void Update () {
		if (!isInit){
			return;
		}
		if (isStartMoveOnSpawn){
			isMove = true;
		}
		
		if (photonView.isMine){
			if (isMove){
				myTransform.position = myTransform.position + myTransform.forward*curSpeed*Time.deltaTime;
				curSpeed += acc * Time.deltaTime;
			}
		}
		
		//send sync
		UpdateMovement();
	}
	
	private bool isExplode = false;
	/// <summary>
	/// Contacts are ignored until the ball moves, and contacts with the caster never count;
	/// isExplode keeps the explosion to one.
	/// </summary>
	void OnTriggerEnter(Collider collider){
		if (isExplode){
			return;
		}
		if (isMove && collider.gameObject != myControl.gameObject){
			isExplode = true;
			StartCoroutine(Explode());
		}
	}
	
	public void StartMove(){
		isMove = true;
	}

	protected IEnumerator Explode(){

		// Area damage comes from a sibling that handles OnDamageInArea; MyDestroy is sent only
		// after the explode effect finishes.
		SendMessage("OnDamageInArea");
		yield return StartCoroutine(explodeFx.Spawn());
		
		SendMessage("MyDestroy");
	}
}
