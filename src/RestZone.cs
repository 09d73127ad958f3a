/*
 * Publishes this object's transform in a static field, set in Start, for the spawning code to use.
 */
using UnityEngine;

public class RestZone : MonoBehaviour {

	public static Transform staticTransform;
	
	void Start () {
		staticTransform = this.transform;
	}
}
