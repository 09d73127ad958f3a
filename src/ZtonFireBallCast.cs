/*
 * Armors the caster and throws a fireball in two stages. One frame after enabling, Init gives the
 * caster armor copied from castArmor. When SpecialDoDamage reaches 2, the fireball spawns here
 * with the caster as its controller. At 3, the fireball starts moving and the caster's armor is
 * cleared.
 */
using UnityEngine;
using System.Collections;

public class ZtonFireBallCast : MonoBehaviour {
	private PlayerControl myControl;

	public PlayerArmor castArmor;

	private LightningBall fireballScript;
	public SpecialFx fireBallFx;
	private GameObject fireBallObject;
	private bool isSpawnFireBall;
	private bool isFireBallThrow;

	private bool isInit;

	void OnEnable() {
		isInit = false;
		StartCoroutine(Init());
	}
	IEnumerator Init() {
		yield return null;

		isInit = true;
		isSpawnFireBall = false;
		isFireBallThrow = false;

		myControl = GetComponent<BaseSkill>().myControl;
		// A new PlayerArmor with copied fields is passed on, not the castArmor instance itself.
		PlayerArmor tempArmor = new PlayerArmor();
		tempArmor.armorValue = castArmor.armorValue;
		tempArmor.type = castArmor.type;
		myControl.DoSetArmor(tempArmor);

	}
	// Update is called once per frame
	void Update () {
		if(!isInit) return;

		if(!isSpawnFireBall) {
			if(myControl.animator.GetFloat("SpecialDoDamage") >= 2.0f) {
				isSpawnFireBall = true;
				fireBallFx.spawnTarget = transform;
				StartCoroutine(fireBallFx.Spawn(myControl.photonView));
				fireBallObject = fireBallFx.instance;

				fireBallObject.GetComponent<BaseSkill>().myControl = myControl;

				fireballScript = fireBallObject.GetComponent<LightningBall>();
			}
		} else if(!isFireBallThrow) {
			if(myControl.animator.GetFloat("SpecialDoDamage") >= 3.0f) {
				isFireBallThrow = true;

				fireballScript.StartMove();
				PlayerArmor a = new PlayerArmor();
				a.ClearArmor();
				myControl.DoSetArmor(a);
			}
		}
	}
}
