using UnityEngine;

public class TestForce : MonoBehaviour {
	public Rigidbody rigid;
	public float force = 10f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.anyKeyDown)
		{
			// VelocityChange adds straight to velocity, ignoring mass, on any key press.
			rigid.AddForce(new Vector3(1,0,0) * force, ForceMode.VelocityChange);
		}
	}
}
