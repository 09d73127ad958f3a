/*
 * Snaps the scale to from at Start, then tweens it to to over duration seconds.
 */
using UnityEngine;

public class ScaleOverTime : MonoBehaviour {

	public Vector3 from;
	public Vector3 to;
	public float duration = 1;
	
	void Start () {
		
		this.transform.localScale = from;
		Go.to(this.transform, duration, new GoTweenConfig().scale(to));
	}
}
