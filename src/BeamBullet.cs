/*
 * Runs the hit effect's Spawn coroutine whenever an OnHit message reaches this object.
 */
using UnityEngine;

public class BeamBullet : MonoBehaviour {
	public SpecialFx hitFx;

	void OnHit() {
		StartCoroutine(hitFx.Spawn());
	}
}
