/*
 * Pulls this object toward a target at a constant speed once SetTarget, run as a coroutine,
 * assigns the target and speed after its delay.
 */
using UnityEngine;
using System.Collections;

public class MagnetChildObject : MonoBehaviour
{
	public Transform target;
	Transform myTransform;
	private float speed = 2f;
	bool isFirst = true;

	public IEnumerator SetTarget (Transform t, float p, float delay)
	{
		yield return new WaitForSeconds (delay);
				target = t;
				speed = p;
		}

		void Start()
		{
				myTransform = transform;
		}
	
	// Update is called once per frame
	void Update ()
	{
		if (target != null) {

			if(isFirst)
			{
				isFirst = false;
				// Done only on the first frame with a target: gravity is turned off and velocity
				// cleared so the body moves only by the position step below, and a spin is added.
				if(rigidbody != null)
				{
					rigidbody.useGravity = false;
					rigidbody.velocity = Vector3.zero;
					rigidbody.AddTorque(7,7,7);
				}else{
					Debug.Log("not rigid attach to :"+name);
				}
			}

			// The normalized direction times speed times frame time moves a constant speed units
			// per second whatever the distance, e.g. speed 2 at 0.02 s per frame moves 0.04 units.
			myTransform.position += (target.position - myTransform.position).normalized * speed * Time.deltaTime;
		}
	}
}
