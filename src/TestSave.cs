/*
 * Component whose Start and Update are both empty.
 */
using UnityEngine;


public class TestSave : MonoBehaviour
{

	void Start()
	{
	}

	void Update()
	{

	}

		
}
