using UnityEngine;

/// <summary>
/// Wakes the rigidbody every frame so physics never lets it sleep.
/// </summary>
public class DontSleep : MonoBehaviour {




	// Update is called once per frame
	void Update () {
	
		rigidbody.WakeUp();
	}
}
