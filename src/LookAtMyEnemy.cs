/*
 * Turns a skill's owner toward a chosen enemy each frame. GetEnemyTarget picks the target once in
 * Start from the other team, by first, closest or farthest. Update turns the owner about the
 * vertical axis and aims this object too.
 */
using UnityEngine;
using System.Collections.Generic;

public class LookAtMyEnemy : MonoBehaviour {
	PlayerControl myControl;
	Transform myEnemyTransform;
	public bool ignoreHeight;
	public LookAtFlag lookFlag;

	public static Transform GetEnemyTarget(PlayerControl pc, LookAtFlag _lookFlag) {
		Transform enemyTransform = null;
		List<PlayerControl> listPlayerControl = pc.GetOtherTeamPlayer();
		// With no other-team players, or no match for the flag, the result is null and Update does
		// nothing.
		if(listPlayerControl.Count >0) {
			if(_lookFlag == LookAtFlag.FIRST) {
				// Index 0 is taken even if that player is dead.
				enemyTransform = listPlayerControl[0].myTransform;
			} else if(_lookFlag == LookAtFlag.CLOSET) {
				// Players 1000 or more units away are never picked; dead players are skipped, and
				// on a tie the later one wins.
				float closetdist = 1000;
				foreach(PlayerControl p in listPlayerControl) {
					if(p.isDie) continue;
					float dist_byp = Vector3.Distance(p.myTransform.position, pc.myTransform.position);
					if(dist_byp <= closetdist) {
						closetdist = dist_byp;
						enemyTransform = p.myTransform;
					}
				}

			} else if(_lookFlag == LookAtFlag.FAR) {
				float FarDist = 0;
				// Unlike CLOSET, this loop also counts dead players.
				foreach(PlayerControl p in listPlayerControl) {
					float dist_byp = Vector3.Distance(p.myTransform.position, pc.myTransform.position);
					if(dist_byp >= FarDist) {
						FarDist = dist_byp;
						enemyTransform = p.myTransform;
					}
				}
			}
		}
		return enemyTransform;
	}


	void Start () {
		myControl = GetComponent<BaseSkill>().myControl;
		myEnemyTransform = GetEnemyTarget(myControl, lookFlag);
	}

	// Update is called once per frame
	void Update () {
		if( myEnemyTransform != null) {
			Vector3 nowDir = ((myEnemyTransform.position - myControl.myTransform.position).normalized);
			float angle = PlayerControl.AngleAroundAxis(myControl.myTransform.forward, nowDir, Vector3.up);

			// The owner turns only about the Y axis, by the signed angle toward the enemy.
			myControl.myTransform.Rotate(Vector3.up, angle);
			if(ignoreHeight) {
				// Matches the owner's yaw without tilting; otherwise LookAt also pitches toward
				// the enemy.
				transform.Rotate(Vector3.up, angle);
			} else {
				transform.LookAt(myEnemyTransform);
			}
		}
	}
}
