/*
 * Flies a homing projectile launched from the caster. One frame after enabling, it finds the
 * caster through a child BaseSkill, hides the caster's RefferenceTransform object with index 0,
 * records the one with index 1, and turns the caster toward the closest enemy. On the owning
 * client a string state machine runs IDLE, then TAKEOFF, which flies straight along the caster's
 * facing for takeOffDuration, then LOCKON, which homes on the nearest opposing player. Position is
 * synced every frame through UpdateMovement, and OnDestroyAfter shows the hidden object again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EyeSluggerProjectile : PrototypeSyncPosition {

	public float speed = 10f;
	
	private PlayerControl myControl;
	private BaseSkill baseSkill;
	
	public SpecialFx damageFx;
	
	string state = "IDLE";
	public float takeOffDuration = 0.4f;
	private string lastState = string.Empty;
	private float stateTime = 0f;
	
	void OnEnable(){
		isInit = false;
		StartCoroutine(Init());
	}
	
	private bool isInit;
	GameObject headSlugger;
	Transform backTransform;
	
	IEnumerator Init(){
		yield return null;//delay for wait re-pos
		isInit = true;
		
		baseSkill = GetComponentInChildren<BaseSkill>();
		myControl = baseSkill.myControl;
		
		RefferenceTransform[] list_obj = myControl.GetComponentsInChildren<RefferenceTransform>();
		foreach (RefferenceTransform obj in list_obj){
			if (obj.index == 0){
				headSlugger = obj.gameObject;
				headSlugger.SetActive(false);
			}else if (obj.index == 1){
				backTransform = obj.myTransform;
			}
		}
		
		Transform myEnemyTransform = LookAtMyEnemy.GetEnemyTarget(myControl, LookAtFlag.CLOSET);
		if (myEnemyTransform != null){
			myControl.LookAtPlayer(myEnemyTransform,360);
		}
	}
	
	void ChangeState(string s){ state = s; }
	List<PlayerControl> list_target;
	void Update () {
		if (!isInit){
			return;
		}
		
		if (photonView.isMine){
			
			bool changingState = false;
			// changingState is true only on the first frame of a state, which resets stateTime;
			// ChangeState takes effect on the next frame, so IDLE lasts one frame.
			if (lastState != state){
				changingState = true;
				
				stateTime = 0;
				lastState = state;
			}
			switch (state){
			case "IDLE":
			
				if(changingState){
					ChangeState("TAKEOFF");
				}
				
				break;
			case "TAKEOFF":
			
				if(changingState){
					myTransform.LookAt(myTransform.position + myControl.myTransform.forward);
				}
				myTransform.position += myTransform.forward*speed*Time.deltaTime;
				
				if (stateTime >= takeOffDuration){//end takeoff state
					ChangeState("LOCKON");
				}
				
				break;
			case "LOCKON":
				//lock onto nearest enemy
				if(changingState){
					// Targets are sorted once, on entering LOCKON, by squared distance, nearest
					// first; the order is not refreshed as players move.
					list_target = myControl.GetOtherTeamPlayer();
					list_target.Sort( 		
						delegate(PlayerControl p1, PlayerControl p2) {
							float d1 = Vector3.SqrMagnitude(p1.myTransform.position - myTransform.position);
							float d2 = Vector3.SqrMagnitude(p2.myTransform.position - myTransform.position);
							if (d1 == d2){ return 0; }
							if (d1 > d2){ return 1; }
							else{ return -1; }
					});
				}
				
				// With no opposing players the projectile keeps flying straight.
				if (list_target == null || list_target.Count == 0){
					myTransform.position += myTransform.forward*speed*Time.deltaTime;
				}
				else{
					// Aim is half a unit above the target's position.
					myTransform.LookAt(list_target[0].myTransform.position + Vector3.up*0.5f);
					myTransform.position += myTransform.forward*speed*Time.deltaTime;
				}
				
				break;
			}
		}
		
		//send sync
		UpdateMovement();
		
		// stateTime grows after the state logic, so the TAKEOFF check sees only time from earlier
		// frames.
		stateTime += Time.deltaTime;
	}
	
	void OnTriggerEnter(Collider collider){
		if (!isInit){ return; }
		// A hit counts only in LOCKON and only against list_target[0]; removing it after a hit
		// makes the projectile home on the next entry in the original order.
		if (state != "LOCKON"){ return; }
		if (list_target == null || list_target.Count == 0){ return; }
		
		if (myControl.photonView.isMine){
			
			if (collider.gameObject != myControl.gameObject){
				PlayerControl target = collider.gameObject.GetComponent<PlayerControl>();
				if (target != null){
					
					if (target == list_target[0]){
						myControl.DoDamage(target.photonView,baseSkill.Damage,Vector3.zero,(int)PlayerControl.DamageType.FORCE);
						damageFx.spawnTarget = myTransform;
						StartCoroutine(damageFx.Spawn());
						
						list_target.Remove(list_target[0]);
						
						Debug.Log("eye hit target");
					}
				}
			}
		}
	}
	
	void OnDestroyAfter(){
		headSlugger.SetActive(true);
	}
}
