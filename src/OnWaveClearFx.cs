using UnityEngine;

/// <summary>
/// Forwards a wave-clear event to OnTriggerMessage on this object.
/// </summary>
public class OnWaveClearFx : MonoBehaviour {
	void OnWaveClear() {
		SendMessage("OnTriggerMessage", "OnWaveClear");
	}
}
