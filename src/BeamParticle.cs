/*
 * Each frame this sphere-casts up to beamLen along the beam and damages a struck player at most
 * once per beamDamageInterval. It shows the hit effect where the cast landed, or hides it on a
 * miss. If the owning player is hit or dies, it sends MyDestroy once.
 */
using UnityEngine;

public class BeamParticle : MonoBehaviour {
	private float beamTimeStamp;
	private PlayerControl myControl;
	private BaseSkill baseSkill;
	private bool isDestroy;

	public float beamDamageInterval = 0.2f;
	public float radius = 1.0f;
	public float beamLen = 10.0f;
	public ParticleEmitter beamEmitter;
	public GameObject hitFx;
	public LayerMask layer;
	
	// Use this for initialization
	void Start () {
		baseSkill = GetComponent<BaseSkill>();
		myControl = baseSkill.myControl;
	}
	
	// Update is called once per frame
	void Update () {
		if(myControl.isHit || myControl.isDie) {
			if(!isDestroy) {
				isDestroy = true;
				SendMessage("MyDestroy");
			}
		}

		RaycastHit hit;
		if(Physics.SphereCast(transform.position, radius, transform.forward, out hit, beamLen, layer.value)) {
			PlayerControl target = hit.collider.GetComponent<PlayerControl>();

			if(target != null) {
				if(Time.time - beamTimeStamp >= beamDamageInterval) {
					beamTimeStamp = Time.time;
					myControl.DoDamage(target.photonView, 1.0f, transform.forward, (int)PlayerControl.DamageType.NORMAL);
				}
			}

			hitFx.SetActive(true);
			// Moves the effect hit.distance units along the local forward axis, to where the
			// sphere first touched.
			hitFx.transform.localPosition = Vector3.forward * hit.distance;
		} else {
			hitFx.SetActive(false);
		}
	}
}
