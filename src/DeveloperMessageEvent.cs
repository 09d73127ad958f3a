/*
 * Serializable message record with an ID, text and integer value; isLoadComplete turns true when
 * LoadJsonComplete runs.
 */
using UnityEngine;

[System.Serializable]
public class DeveloperMessageEvent : MonoJsonable<DeveloperMessageEvent> {
	[HideInInspector]
	public string eventID = "0";
	public string message = string.Empty;

	public int eventValue = 0;

	[HideInInspector]
	public bool isLoadComplete = false;

	public DeveloperMessageEvent() {
		isLoadComplete = false;
	}

	void LoadJsonComplete() {
		isLoadComplete = true;
	}
}
