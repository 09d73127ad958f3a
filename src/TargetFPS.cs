using UnityEngine;

public class TargetFPS : MonoBehaviour
{
	public int fps = 60;

	// Use this for initialization
	void Start ()
	{
		// Read once in Start, so changing fps afterwards has no effect.
		Application.targetFrameRate = fps;
	}
}
