using UnityEngine;

/// <summary>
/// Component with no fields or behaviour of its own.
/// </summary>
public class AttackCollider : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
