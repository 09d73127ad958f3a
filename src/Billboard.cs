using UnityEngine;

/// <summary>
/// Turns the object toward the main camera every frame.
/// </summary>
public class Billboard : MonoBehaviour {
	Transform mainCamTransform;
	// Use this for initialization
	void Start () {
		mainCamTransform = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt(mainCamTransform);
	}
}
