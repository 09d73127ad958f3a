/*
 * Drops a cross from above onto an enemy and pins the first opposing player it touches. One frame
 * after enabling, it hovers height units above the closest enemy, or above the ground three units
 * ahead of the caster when there is none, and spawns the cast effect. Update then moves through
 * three phases in order: it follows the enemy until the caster's animator float SpecialDoDamage
 * reaches 2, then tweens straight down to the ground, and once that tween is Destroyed it spawns
 * the landing effect. After landing, a trigger contact catches a player, and the cross follows
 * that player until OnDestroyAfter releases them.
 */
using UnityEngine;
using System.Collections;

public class CrossSkill : TweenObject {

	private PlayerControl myControl;
	private BaseSkill baseSkill;
	
	//find target
	public float lockonAngle = 120;
	private Transform myEnemyTransform;
	
	public float height = 5;
	public LayerMask groundLayer;
	
	public SpecialFx fx_cast;
	private Transform fx_cast_instance;
	public SpecialFx fx_hitGround;
	
	private bool isDown;
	public float downDuration = 0.5f;
	private bool isDownFinish;
	
	private bool isCatch;
	private PlayerControl catchPlayer;
	
	void OnEnable(){
		isInit = false;
		StartCoroutine(Init());
	}

	private bool isInit;
	IEnumerator Init(){
		yield return null;//delay for wait re-pos
		isInit = true;
		
		isDown = false;
		isDownFinish = false;
		
		isCatch = false;
		catchPlayer = null;
		
		baseSkill = GetComponent<BaseSkill>();
		myControl = baseSkill.myControl;
		
		myEnemyTransform = LookAtMyEnemy.GetEnemyTarget(myControl,LookAtFlag.CLOSET);
		if (myEnemyTransform != null){
			myControl.LookAtPlayer(myEnemyTransform,180);
			transform.position = myEnemyTransform.position + Vector3.up*height;
		}
		else{
			Vector3 pos = myControl.myTransform.position + myControl.myTransform.forward*3f + Vector3.up*height;
			RaycastHit hit;
			// The downward ray snaps the fallback point to the ground, then lifts it back up by
			// height; if no ground is hit, the unsnapped point is kept.
			if (Physics.Raycast(pos,Vector3.down,out hit, Mathf.Infinity, groundLayer.value)){
				pos = hit.point + Vector3.up*height;
			}
			transform.position = pos;
		}
		
		StartCoroutine(fx_cast.Spawn());
		fx_cast_instance = fx_cast.instance.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isInit){
			return;
		}
		
		if (fx_cast_instance != null){
			fx_cast_instance.position = transform.position;
		}
		
		if (!isDown){
			if (myEnemyTransform != null){
				transform.position = myEnemyTransform.position + Vector3.up*height;
			}
			
			if (myControl.animator.GetFloat("SpecialDoDamage") >= 2){
				isDown = true;
				RaycastHit hit;
				// The drop tween is created only when ground is found below; the next phase waits
				// on this tween's state.
				if (Physics.Raycast(transform.position,Vector3.down,out hit, Mathf.Infinity, groundLayer.value)){
					_tween = Go.to (transform, downDuration, new GoTweenConfig()
						.position(hit.point)
						.setEaseType(GoEaseType.QuadIn));
					_tween.play();
				} 
			}
		}
		else if (!isDownFinish){
			if (_tween == null){
				Debug.LogError("Error:: no cross tween because can't find ground layer");
			} else if (_tween.state == GoTweenState.Destroyed){//wait for cross finish	
				isDownFinish = true;
				StartCoroutine(fx_hitGround.Spawn());
			}
		}
		else if (isCatch){//catching player!
			transform.rotation = catchPlayer.myTransform.rotation;
			transform.position = catchPlayer.myTransform.position;
		}
		
	}
	
	void OnTriggerStay(Collider collider){
		PlayerControl targetControl = collider.GetComponent<PlayerControl>();
		// The isCatch guard limits each cast to one caught player, and isDownFinish ensures
		// nothing is caught before the cross lands.
		if (targetControl != null && isInit && isDownFinish && !isCatch && !myControl.IsSameTeam(targetControl)){
			isCatch = true;
			catchPlayer = targetControl;
			catchPlayer.DoCrossCatch();
		}
	}
	
	void OnDestroyAfter(){
		if (catchPlayer != null){
			catchPlayer.DoUnCrossCatch();
		}
	}
}
