/*
 * Grants temporary armor, then blasts nearby enemies. Init hides the explosion particles and gives
 * an unarmored caster 3 breakable armor. When SpecialDoDamage reaches 2, Update shows the
 * particles once. On the owning client it then gathers other-team players within radius, starts
 * ExplodeTarget, and clears the armor it granted if any remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaroExplode : MonoBehaviour {
	private PlayerControl myControl;
	public SpecialFx hitFx;
	public GameObject explodeObject;

	ParticleEmitter[] list_particle;

	List<PlayerControl> list_target;

	Vector3 explodePos;
	bool isExplode;
	bool isInit;
	bool isSetArmor;

	BaseSkill baseSkill;

	public float radius =3.0f;
	public float explodeForceMultiply = 3.0f;
	void OnEnable() {
		isInit = false;
		StartCoroutine(Init());
	}
	IEnumerator Init() {
		// Waiting a frame lets a spawner set BaseSkill.myControl after creating the object, as the
		// cast scripts here do, before it is read below.
		yield return null;

		baseSkill = GetComponent<BaseSkill>();

		isInit = true;
		isExplode = false;

		list_target = new List<PlayerControl>();
		list_particle = explodeObject.GetComponentsInChildren<ParticleEmitter>();

		foreach(ParticleEmitter emit in list_particle) {
			emit.gameObject.SetActive(false);
		}

		myControl = GetComponentInChildren<BaseSkill>().myControl;

		explodePos = myControl.myTransform.position;

		isSetArmor = false;

		if(myControl.armor.armorValue <= 0) {
			isSetArmor = true;
			PlayerArmor a = new PlayerArmor();
			a.type = PlayerArmor.PlayerArmorType.BREAKABLE;
			a.armorValue = 3;
			myControl.DoSetArmor(a);
		}
	}

	void Update() {
		if(!isInit) return;
		if(isExplode == false && myControl.animator.GetFloat("SpecialDoDamage") >= 2.0f) {
			isExplode = true;

			foreach(ParticleEmitter particle in list_particle) {
				particle.gameObject.SetActive(true);
			}

			if(myControl.photonView.isMine) {
				List<PlayerControl> otherList = myControl.GetOtherTeamPlayer();
				foreach(PlayerControl o in otherList) {
					Vector3 d = myControl.myTransform.position - o.myTransform.position;
					d.y = 0;

					// Squared distances on the ground plane avoid a square root: radius 3 compares
					// with 9, so a target 2 units off on both x and z (8) is hit.
					float dist = Vector3.SqrMagnitude(d);
					Debug.Log(dist);
					if(dist <= radius*radius) {
						list_target.Add(o);
					}
				}

				explodePos = myControl.myTransform.position;
				StartCoroutine(ExplodeTarget());

				if(isSetArmor && myControl.armor.armorValue > 0 && myControl.armor.type == PlayerArmor.PlayerArmorType.BREAKABLE) {
					isSetArmor = false;
					PlayerArmor a = new PlayerArmor();
					a.type = PlayerArmor.PlayerArmorType.BREAKABLE;
					a.ClearArmor();
					myControl.DoSetArmor(a);
				}
			}
		}
	}

	IEnumerator ExplodeTarget(){
		Debug.Log("explode");
		foreach(PlayerControl p in list_target) {
			Vector3 force = Vector3.Normalize(p.myTransform.position - myControl.myTransform.position);
			force = force.normalized;
			// Overriding y gives a fixed lift: a target straight along +x yields (1, 1.1, 0),
			// scaled by 3 to (3, 3.3, 0).
			force.y = 1.1f;
			force = force * explodeForceMultiply;
			myControl.DoDamage(p.photonView, baseSkill.Damage, force, (int)PlayerControl.DamageType.FORCE);
		}

		foreach(PlayerControl p in list_target) {
			hitFx.spawnTarget = p.myTransform;
			// Effects spawn one target at a time, each waiting for the previous Spawn to finish
			// before the next begins.
			yield return StartCoroutine(hitFx.Spawn());

			FollowTarget ft = hitFx.instance.GetComponent<FollowTarget>();
			if(ft != null) {
				ft.SetTarget(hitFx.spawnTarget);
			}
		}
	}
}
