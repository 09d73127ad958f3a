/*
 * A MonoBehaviour whose Start and Update are both empty, so attaching it has no effect.
 */
using UnityEngine;
public class GenerateGridObject : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
