/*
 * Fires a burst of bullets and turns their reported hits into damage. Start caches the caster and
 * starts Fire. Fire spawns each bullet over the network or locally, stops it colliding with the
 * caster, and points its DestroyIfHit at this object so hits return through OnHit.
 */
using UnityEngine;
using System.Collections;

public class BeamCast : MonoBehaviour {
	public GameObject pref_bullet;
	public SpecialFx hitFx;
	public int maxBulletNum = 5;
	public float rateOfFire = 5;
	public bool isNetwork;

	private float fireInterval;
	private PlayerControl myControl;
	private BaseSkill baseSkill;
	private Collider casterCollider;
	// Use this for initialization
	void Start () {
		baseSkill = GetComponent<BaseSkill>();
		myControl = baseSkill.myControl;
		// With the default rateOfFire of 5, this gives 0.2 seconds between bullets.
		fireInterval = 1.0f / rateOfFire;

		casterCollider = myControl.collider;


		StartCoroutine(Fire());
	}
	
	IEnumerator Fire() {
		for(int i=0;i<maxBulletNum;++i){
			GameObject bullet = null;
			if(isNetwork) {
				if(pref_bullet.GetComponent<PhotonView>() == null) {
					Debug.LogError("Bullet set to Network but no Photon view Attach to " + pref_bullet.name);
					// This skip also skips the wait, yet the skipped bullet still counts toward
					// maxBulletNum.
					continue;
				}
				bullet = PhotonNetwork.Instantiate(pref_bullet.name, transform.position, transform.rotation, 0);
			} else {
				bullet = (GameObject)Instantiate(pref_bullet, transform.position, transform.rotation);
			}

			Collider bulletCol = bullet.collider;
			Physics.IgnoreCollision(casterCollider, bulletCol);

			//send message to bullet to per fome hit on "this" object
			DestroyIfHit hitMessage = bullet.GetComponent<DestroyIfHit>();
			if(hitMessage != null) hitMessage.messageReceiver = gameObject;

			yield return new WaitForSeconds(fireInterval);
		}
	}

	/// <summary>
	/// Only targets with a PhotonView take damage, and no knockback direction is passed.
	/// </summary>
	void OnHit(Transform t) {
		PhotonView pBulletTarget = t.GetComponent<PhotonView>();
		if(pBulletTarget != null) {
			hitFx.spawnTarget = t;
			StartCoroutine(hitFx.Spawn());
			myControl.DoDamage(pBulletTarget, baseSkill.Damage, Vector3.zero, (int)PlayerControl.DamageType.NORMAL);
		}
	}
}
