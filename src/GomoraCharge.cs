/*
 * Makes the caster charge forward and ram enemies. One frame after enabling, it turns the caster
 * toward the closest enemy, stops its spin and spawns the charge effect. From then on, every frame
 * feeds the caster's facing in as move input. Each opposing player touched is damaged once per
 * cast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GomoraCharge : MonoBehaviour {

	public float lockonAngle = 80;
	
	private PlayerControl myControl;
	private BaseSkill baseSkill;
	
	/// <summary>
	/// Players already hit in this cast; a new list is made on each Init, so each enable starts
	/// empty.
	/// </summary>
	private List<PlayerControl> list_collidPlayer;
	private bool isInit;
	
	void OnEnable(){
		isInit = false;
		StartCoroutine(Init());
	}

	public SpecialFx fx_Charge;
	public SpecialFx fx_ChargeHit;
	
	public float damageForce = 4f;
	
	IEnumerator Init(){
		yield return null;//delay for wait re-pos
		isInit = true;
		
		list_collidPlayer = new List<PlayerControl>();
		
		baseSkill = GetComponent<BaseSkill>();
		myControl = baseSkill.myControl;
		
		Transform myEnemyTransform = LookAtMyEnemy.GetEnemyTarget(myControl,LookAtFlag.CLOSET);
		if (myEnemyTransform != null){
			myControl.LookAtPlayer(myEnemyTransform,270);
		}
		myControl.rigidbody.angularVelocity = Vector3.zero;
		
		StartCoroutine(fx_Charge.Spawn());
	}
	
	// Update is called once per frame
	void Update () {
		if (!isInit){
			return;
		}
		
		// Forward x and z are passed as the two move inputs, so the caster runs where it faces.
		Vector2 dir = new Vector2(myControl.transform.forward.x,myControl.transform.forward.z);
		myControl.DoMoveInput(dir.x,dir.y);
		
	}
	
	void OnTriggerEnter(Collider collider){
		if (!isInit){ return; }
		
		PlayerControl targetControl = collider.GetComponent<PlayerControl>();
		if (targetControl != null){
			if (!myControl.IsSameTeam(targetControl) && !list_collidPlayer.Contains(targetControl)){
				list_collidPlayer.Add(targetControl);
				
				// Adding up and normalizing tilts the push 45 degrees upward: flat direction
				// (1,0,0) becomes about (0.707,0.707,0), then (2.83,2.83,0) with damageForce 4.
				Vector3 dir = (targetControl.myTransform.position-myControl.myTransform.position).normalized;
				dir += Vector3.up;
				dir.Normalize();
				
				StartCoroutine(fx_ChargeHit.Spawn());
				
				myControl.DoDamage(targetControl.photonView,baseSkill.Damage,dir*damageForce,
					myControl.GetDownTypeOfTarget(targetControl.myTransform));
			}
		}
		
	}
}
