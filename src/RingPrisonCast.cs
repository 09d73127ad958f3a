/*
 * On the owning client, once SpecialDoDamage reaches 2, this picks one nearby player on the
 * owner's layer and spawns the prison effect on it. The spawned object's BaseSkill gets that
 * player as its controller, so the effect acts on the target, not the caster.
 */
using UnityEngine;

public class RingPrisonCast : MonoBehaviour {
	public SpecialFx fxPrisonStatus;
	public float radius = 12.0f;
	public float angle = 45.0f;

	PlayerControl myControl;

	bool isCast;
	// Use this for initialization
	void Start () {
		myControl = GetComponentInChildren<BaseSkill>().myControl;
	}
	
	// Update is called once per frame
	void Update () {
		if(myControl.photonView.isMine) {
			if(!isCast) {
				if(myControl.animator.GetFloat("SpecialDoDamage") >= 2.0f) {
					isCast = true;
					//check for nearest target
					Transform trans = myControl.myTransform;
					Collider[] colList = Physics.OverlapSphere(trans.position, radius, 1 <<myControl.gameObject.layer);
					// Starting at angle rules out anyone more than angle degrees off forward. The
					// smallest angle wins, and ties go to the later collider; targets at 30 and 10
					// degrees pick the one at 10.
					float minAngle = angle;
					GameObject minAngleObj = null;

					foreach(Collider c in colList) {
						if(c.gameObject != myControl.gameObject) {
							Vector3 dir = c.transform.position - trans.position;
							float curAngle = Mathf.Abs(Vector3.Angle(trans.forward, dir));
							if(curAngle <= minAngle) {
								minAngle = curAngle;
								minAngleObj = c.gameObject;
							}
						}
					}

					if(minAngleObj != null) {
						PlayerControl p = minAngleObj.GetComponent<PlayerControl>();
						if(p != null) {
							fxPrisonStatus.spawnTarget = minAngleObj.transform;
							StartCoroutine(fxPrisonStatus.Spawn(myControl.photonView));
							GameObject ringObj = fxPrisonStatus.instance;
							ringObj.GetComponent<BaseSkill>().myControl = p;
						}
					}
				}
			}
		}
	}
}
