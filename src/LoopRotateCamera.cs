/*
 * Orbits this object around the target about the world up axis at speed degrees per second.
 */
using UnityEngine;

public class LoopRotateCamera : MonoBehaviour
{
		public Transform target;
		public float speed = 0;

		void Start ()
		{
	
		}
	
	
		void Update ()
		{
				transform.RotateAround (target.position, Vector3.up, speed * Time.deltaTime);
		}
}
