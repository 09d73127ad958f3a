/*
 * On OnResult, respawns the local player, places them on the result stand, hides every listed
 * object, and shows the result area and the result UI.
 */
using UnityEngine;

public class ResultMananger : MonoBehaviour {
	
	public GameObject resultArea;
	public GameObject resultUI;
	
	public GameObject[] list_disableObject;
	
	public Transform resultPlayerStand;
	
	void OnResult()
	{
		PlayerControl pc = GameManager.localPlayer.GetComponent<PlayerControl>();
		pc.DoReSpawn();
		
		pc.myTransform.position = resultPlayerStand.position;
		pc.myTransform.rotation = resultPlayerStand.rotation;
		
		foreach(GameObject obj in list_disableObject)
		{
			obj.SetActive(false);
		}
		
		resultArea.SetActive(true);
		
		resultUI.SetActive(true);
	}
	
}
