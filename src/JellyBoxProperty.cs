/*
 * Holds the shared tuning for JellyBox tweens and a list of circular press points. Each frame it
 * sphere-casts down over every point and tells each hit JellyBox how hard it is pressed, based on
 * horizontal distance.
 */
using UnityEngine;
using System.Collections.Generic;

public class RegisterPoint {
	public Vector3 position;
	public float radius;
}

public class JellyBoxProperty : MonoSingleton<JellyBoxProperty> {
	public Vector3 downScale;
	public GoEaseType downEase;
	public GoEaseType backEase;
	public Material downMaterial;

	public float maxDown = 1f;
	public float downTime = 0.3f;
	public float backTime = 0.1f;

	public GoTweenConfig tweenConfig;

	List<RegisterPoint> list_registerPoint;

	public void Awake() {
		list_registerPoint = new List<RegisterPoint>();
		tweenConfig = new GoTweenConfig()
			.setEaseType(GoEaseType.QuadOut)
			.position(Vector3.down * maxDown, true)
			.setIterations(2, GoLoopType.PingPong);
	}

	/// <summary>
	/// Adds an empty point (origin, radius 0) and returns its index for later setRegistPoint calls.
	/// </summary>
	public int AddRegistPoint() {
		RegisterPoint r = new RegisterPoint();
		r.position = new Vector3(0,0,0);
		r.radius = 0;
		list_registerPoint.Add(r);
		return list_registerPoint.Count-1;
	}

	/// <summary>
	/// Replaces the entry, so index must come from AddRegistPoint or this throws.
	/// </summary>
	public void setRegistPoint(int index, Vector3 pos, float r) {
		RegisterPoint rp = new RegisterPoint();
		rp.position = pos;
		rp.radius = r;
		list_registerPoint[index] = rp;
	}

	public void Update() {
		foreach(RegisterPoint rp in list_registerPoint) {
			// The cast starts 100 units above the point and runs down without limit, hitting only
			// the Jelly layer.
			RaycastHit[] hitCol = Physics.SphereCastAll(rp.position + Vector3.up*100  ,rp.radius, Vector3.down, Mathf.Infinity, 1 << LayerMask.NameToLayer("Jelly"));
			foreach(RaycastHit hit in hitCol) {
				Vector3 hitY0 = hit.point;
				// Y is flattened to the point's height so only horizontal distance counts.
				hitY0.y = rp.position.y;
				float dist = Vector3.Distance(hitY0, rp.position);

				JellyBox hitHolder = hit.collider.GetComponent<JellyBox>();
				if(hitHolder != null) {
					// Pressure falls off as 1.5 divided by distance: at 3 units it is 0.5, and
					// anything within 1.5 units is clamped to 1.
					hitHolder.PressDown(1.5f/dist);
				}
			}
		}
	}
}
