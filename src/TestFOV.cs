/*
 * Copies two inspector values onto the attached camera every frame, writing fov first and
 * fieldOfView last.
 */
using UnityEngine;

public class TestFOV : MonoBehaviour {
	
	public float fov = 60.0f;
	public float fieldofView = 60.0f;
	
	void Start () {
	
	}
	
	void Update () {
		camera.fov = this.fov;
		camera.fieldOfView = this.fieldofView;
	}
}
