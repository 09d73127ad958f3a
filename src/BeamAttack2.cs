/*
 * Drives a beam skill that grows forward from the caster and damages the player it reaches. One
 * frame after enabling, it takes the caster from the sibling BaseSkill, turns the caster toward
 * the closest enemy and stops its spin. Each frame it raycasts forward on the chosen layers and
 * stretches the beam toward a hit player that is alive and not down, or out to maxBeamLen
 * otherwise. It deals BaseSkill.Damage at most once per beamDamageInterval, and sends MyDestroy
 * once if the caster is hit or dies.
 */
using UnityEngine;
using System.Collections;

public class BeamAttack2 : MonoBehaviour {

	public float lockonAngle = 60;
	private float beamTimeStamp;
	public float beamDamageInterval = 0.2f;
	public float radius = 1;
	
	private PlayerControl myControl;
	private BaseSkill baseSkill;
	public Transform targetNode;
	
	private float beamLen = 10f;
	public float maxBeamLen = 10f;
	private float curLen = 0f;
	public LayerMask layer;
	
	private bool isDestroy = false;
	
	public SkinnedMeshRenderer beamRenderer;
	public float beamMaterialOffsetSpeed = 1;
	public SpecialFx hitFx;
	private Material beamMaterial;
	private Vector2 beamMaterialOffset;
	
	void OnEnable(){
		isInit = false;
		StartCoroutine(Init());
	}

	private bool isInit;
	IEnumerator Init(){
		yield return null;//delay for wait re-pos
		isInit = true;
		
		isDestroy = false;
		baseSkill = GetComponent<BaseSkill>();
		
		myControl = baseSkill.myControl;
		beamMaterial = beamRenderer.material;
		beamMaterialOffset = new Vector2(0f,0f);
		
		Transform myEnemyTransform = LookAtMyEnemy.GetEnemyTarget(myControl,LookAtFlag.CLOSET);
		if (myEnemyTransform != null){
			myControl.LookAtPlayer(myEnemyTransform,lockonAngle);
		}
		myControl.rigidbody.angularVelocity = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isInit){
			return;
		}
		
		if (myControl.isHit || myControl.isDie){
			if (!isDestroy){
				isDestroy = true;
				SendMessage("MyDestroy");
			}
		}
		
		RaycastHit hit;
		Vector3 scrPos = transform.position;
		
		Debug.DrawRay(scrPos,transform.forward, Color.red);
		if( Physics.Raycast( scrPos, transform.forward, out hit, Mathf.Infinity , layer.value) ){
			
			PlayerControl targetControl = hit.collider.GetComponent<PlayerControl>();
			if (targetControl != null && !targetControl.isDie && !targetControl.isDown){
				beamLen = Vector3.Distance(scrPos,targetControl.myTransform.position);
				
				// Damage waits until the growing beam has covered the distance to the target, so a
				// freshly cast beam does not hit at once.
				if (targetControl != null && curLen >= beamLen && Time.time - beamTimeStamp >= beamDamageInterval){
					hitFx.spawnTarget = targetControl.myTransform;
					StartCoroutine(hitFx.Spawn());
					beamTimeStamp = Time.time;
					myControl.DoDamage(targetControl.photonView,baseSkill.Damage,transform.forward);
				}
			}
			else{
				beamLen = maxBeamLen;
			}
		}else{
			beamLen = maxBeamLen;
		}
		
		// The beam grows 300 units per second and never passes beamLen; at 60 fps that is 5 per
		// frame, so a target 10 units away is reached on the second frame.
		curLen = Mathf.Clamp(curLen+Time.deltaTime*300f,0f,beamLen);
		// Dividing by the z scale turns world length into local units: curLen 10 on a transform
		// scaled 2 places the node at local z 5.
		targetNode.localPosition = Vector3.forward*curLen/transform.lossyScale.z;
		
		// Offset keeps growing without wrapping, which scrolls the beam texture at
		// beamMaterialOffsetSpeed per second.
		beamMaterialOffset.x = beamMaterialOffset.x + beamMaterialOffsetSpeed*Time.deltaTime;
		beamMaterial.mainTextureOffset = beamMaterialOffset;
	}
}
