/*
 * Caches its own transform in Awake and carries an inspector-set index. myTransform is not
 * serialized, so it stays null until Awake runs.
 */
using UnityEngine;

public class RefferenceTransform : MonoBehaviour {
	
	[System.NonSerialized]
	public Transform myTransform;
	public int index;
	
	void Awake () {
		myTransform = transform;
	}
}
