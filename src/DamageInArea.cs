/*
 * Deals area damage each time OnDamageInArea is called. Only the caster's owning client does the
 * work: it gathers players within radius on the caster's physics layer, skips the caster, and
 * keeps only enemies unless friendlyFire is set. Each target then gets BaseSkill.Damage with an
 * outward push.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DamageInArea : MonoBehaviour {
	
	private PlayerControl myControl;
	
	public int downType = 1; // 0,1,2 (non,smash,smack)
	
	public float radius = 1;
	public float explodeForceMultiply = 3;
	public bool friendlyFire = false;
	
	private List<PlayerControl> list_target;
	
	void OnEnable(){
		isInit = false;
		StartCoroutine(Init());
	}

	bool isInit;
	IEnumerator Init(){
		yield return null;//delay for wait re-pos
		isInit = true;
		
		myControl = GetComponent<BaseSkill>().myControl;
		list_target = new List<PlayerControl>();
	}
	
	public void OnDamageInArea(){
		
		if (myControl.photonView.isMine){
			list_target.Clear();
			// The mask 1 << layer matches only colliders on the caster's own layer.
			Collider[] list_col = Physics.OverlapSphere(transform.position,radius, 1 << myControl.gameObject.layer);
			foreach(Collider col in list_col){
				GameObject hitObject = col.gameObject;
				
				if (hitObject != myControl.gameObject){
					PlayerControl target = hitObject.GetComponent<PlayerControl>();
					if (target != null){
						if (friendlyFire){
							list_target.Add(target);
						}
						else if (! myControl.IsSameTeam(target)){//onlyattacker
							list_target.Add(target);
						}
					}
				}
			}
			
			DoDamageArea();
		}
	}
	
	void DoDamageArea(){
		foreach (PlayerControl target in list_target){
		
			Vector3 explodeDir = target.myTransform.position - transform.position;
			// Setting y before normalizing gives every push a fixed lift; a target 3 units east
			// gives (3,0.3,0), about (0.995,0.0995,0) once normalized, then (2.985,0.298,0) after
			// times 3.
			explodeDir.y = 0.3f;
			explodeDir.Normalize();
			explodeDir *= explodeForceMultiply;
			
			//use for down direction
			int tDown = downType;//0,1,2 (non,smash,smack)
			// Type 0 passes through unchanged; 1 and 2 are both recomputed, becoming smash when
			// the push is more than 140 degrees from the target's facing and smack otherwise.
			switch (tDown){
			case 1:
			case 2:
				float angle = PlayerControl.AngleAroundAxis(explodeDir, target.myTransform.forward, Vector3.up);
				angle = Mathf.Abs(angle);
				if (angle > 140){
					tDown = 1;//smash
				}else{
					tDown = 2;//smack
				}
				break;
			}
			
			myControl.DoDamage(target.photonView,GetComponent<BaseSkill>().Damage,explodeDir,tDown);
		}
	}
}
