/*
 * Copies the target's world position onto this object every frame, and does nothing while the
 * target is null.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

	public Transform target;	
	private Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	public void SetTarget(Transform t)
	{
		target = t;
		myTransform = transform;
	}
	
	void Update () {
		if(target!=null)
		{
			myTransform.position = target.position;
		}	
	}
}
