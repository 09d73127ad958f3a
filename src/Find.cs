/*
 * Logs the name of the child found at the path findStr on start.
 */
using UnityEngine;

public class Find : MonoBehaviour
{

		public string findStr = string.Empty;

		void Start ()
		{
		Debug.Log (transform.Find (findStr).name);
		}

		void Update ()
		{
	
		}
}
