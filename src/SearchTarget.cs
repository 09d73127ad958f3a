/*
 * Picks targets for a hit that jumps between players. GetTarget returns the nearest object on the
 * Player layer within radius, skipping Owner and every object already passed to HitTarget. After
 * maxJump hits it returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchTarget : MonoBehaviour {
	public GameObject Owner;
	public float radius = 100.0f;
	public int maxJump = 3;
	int curJump = 0;
	private List<GameObject> list_target;
	public bool isJumpFull {
		get {
			return curJump >= maxJump;
		}
	}
	void Awake () {
		list_target = new List<GameObject>();
	}
	
	bool EverInList(GameObject newTarget){
		foreach(GameObject j in list_target){
			if(j==newTarget){
				return true;
			}
		}
		return false;
	}
	
	public GameObject GetTarget () {
		
		if(curJump>=maxJump){
			return null;
		}
		
		Collider[] col = Physics.OverlapSphere (transform.position,radius,1<<LayerMask.NameToLayer("Player"));
		
		// The best distance starts at 1000, so a candidate farther than that is never chosen even
		// when radius is larger. Because the test is <=, a later collider at an equal distance
		// replaces the earlier one.
		float distance = 1000.0f;
		GameObject Result = null;
		foreach(Collider c in col)
		{
			GameObject obj = c.gameObject;
			if( obj != Owner && EverInList(obj)==false){
				float d = Vector3.Distance(obj.transform.position,transform.position);
				if(d <= distance){
					distance = d;
					Result = obj;
				}
			}
		}
		
		return Result;
		
	}
	
	public void HitTarget(GameObject t){
		curJump++;
		list_target.Add(t);
	}
}
