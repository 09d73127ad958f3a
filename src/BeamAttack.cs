/*
 * Each frame this sphere-casts forward from the beam and stretches its z scale toward beamLen.
 * Once the beam is at full length, it damages a struck player at most once per beamDamageInterval.
 * If the owning player is hit or dies, it sends MyDestroy once.
 */
using UnityEngine;

public class BeamAttack : MonoBehaviour {
	private float beamTimeStamp;
	public float beamDamageInterval = 0.2f;
	public float radius = 1.0f;
	public LayerMask layer;
	private float beamLen = 10.0f;

	private PlayerControl myControl;
	private BaseSkill baseSkill;
	private float curLen;

	private bool isDestroy;
	// Use this for initialization
	void Start () {
		baseSkill = GetComponent<BaseSkill>();
		myControl = baseSkill.myControl;
	}
	
	// Update is called once per frame
	void Update () {
		if(myControl.isHit || myControl.isDie) {
			if(!isDestroy) {
				// The flag stops MyDestroy from being sent again on later frames, since Update
				// keeps running.
				isDestroy = true;
				SendMessage("MyDestroy");
			}
		}

		RaycastHit shpereHit;
		if(Physics.SphereCast(transform.position, radius, transform.forward, out shpereHit, float.PositiveInfinity, layer.value)) {
			PlayerControl target = shpereHit.collider.GetComponent<PlayerControl>();
			if(target != null) {
				if(curLen >= beamLen){ 
					if(Time.time - beamTimeStamp >= beamDamageInterval) {
						Debug.Log(beamLen);
						beamTimeStamp = Time.time;
						myControl.DoDamage(target.photonView, 1.0f, transform.forward, (int)PlayerControl.DamageType.NORMAL);
					}
				}
			}
		} else {
			beamLen = 10.0f;
		}


		// The beam grows 300 units per second: at 60 fps that is 5 per frame, so the default 10 is
		// reached on the second frame.
		curLen += Time.deltaTime * 300.0f;
		curLen = Mathf.Clamp(curLen, 0, beamLen);

		Vector3 scale = transform.localScale;
		scale.z = curLen;
		transform.localScale = scale;
	}
}
