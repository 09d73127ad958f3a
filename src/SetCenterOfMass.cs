/*
 * Sets the attached rigidbody's center of mass to newCenter once, in Start.
 */
using UnityEngine;

public class SetCenterOfMass : MonoBehaviour {
	public Vector3 newCenter;
	void Start () {
		rigidbody.centerOfMass = newCenter;
	}
}
