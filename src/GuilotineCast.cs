/*
 * Spawns two networked guillotine projectiles during the caster's animation. One frame after
 * enabling, it turns the caster toward the closest enemy and matches its own rotation to the
 * caster's. On the owning client, the first projectile is created when the animator float
 * SpecialDoDamage reaches 1 and the second when it reaches 2.
 */
using UnityEngine;
using System.Collections;

public class GuilotineCast : Photon.MonoBehaviour {

	private bool firstSpawn;
	private bool secondSpawn;
	public GuilotineProjectile guilotineProjectile;

	private PlayerControl myControl;
	private bool isInit;
	
	void OnEnable(){
		isInit = false;
		StartCoroutine(Init());
	}
	
	IEnumerator Init(){
		yield return null;//delay for wait re-pos
		isInit = true;
		
		firstSpawn = false;
		secondSpawn = false;
		myControl = GetComponent<BaseSkill>().myControl;
		
		Transform myEnemyTransform = LookAtMyEnemy.GetEnemyTarget(myControl,LookAtFlag.CLOSET);
		if (myEnemyTransform != null){
			myControl.LookAtPlayer(myEnemyTransform,270);
		}
		myControl.rigidbody.angularVelocity = Vector3.zero;
		transform.rotation = myControl.myTransform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isInit){
			return;
		}
		
		if (myControl.photonView.isMine){
			// Each flag lets its spawn happen once; if the curve jumps from below 1 to 2 in one
			// frame, both spawn on that frame.
			if (!firstSpawn && myControl.animator.GetFloat("SpecialDoDamage") >= 1){
				firstSpawn = true;
				GameObject guiObj = PhotonNetwork.Instantiate(guilotineProjectile.name,transform.position,transform.rotation,0);
				GuilotineProjectile guilotine = guiObj.GetComponent<GuilotineProjectile>();
				// The caster and damage are set on the copy created here; the projectile only
				// deals damage when myControl is set.
				guilotine.myControl = myControl;
				guilotine.damage = GetComponent<BaseSkill>().Damage;
			}
			if (!secondSpawn && myControl.animator.GetFloat("SpecialDoDamage") >= 2){
				secondSpawn = true;
				GameObject guiObj = PhotonNetwork.Instantiate(guilotineProjectile.name,transform.position,transform.rotation,0);
				GuilotineProjectile guilotine = guiObj.GetComponent<GuilotineProjectile>();
				guilotine.myControl = myControl;
				guilotine.damage = GetComponent<BaseSkill>().Damage;
			}
		}
	}
}
