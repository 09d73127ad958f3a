/*
 * Clamps x into bound.x..bound.z and z into bound.w..bound.y, leaving y alone; with bound
 * (0,10,20,-5), (25,1,12) becomes (20,1,10).
 */
using UnityEngine;

public class CameraBound : MonoBehaviour {
	public Vector4 bound;//minx,maxz, maxx, minz

	Transform myTransform;
	public float forceBackSpeed = 50.0f;

	void Start() {
		myTransform = transform;
	}

	public Vector3 GetNewPosInBound(Vector3 pos) {
		if(pos.x < bound.x)
			pos.x = bound.x;
		else if(pos.x > bound.z)
			pos.x = bound.z;

		if(pos.z > bound.y)
			pos.z = bound.y;
		else if(pos.z < bound.w)
			pos.z = bound.w;

		return pos;
	}
}
