using UnityEngine;

/// <summary>
/// The begin scene's script: brings up the Photon connection and a room, then opens the title.
/// </summary>
public class BeginControl : MonoBehaviour
{
	void Start()
	{
		PhotonNetwork.offlineMode = true;
		PhotonNetwork.CreateRoom("local");
		Application.LoadLevel("2_Title");
	}
}
