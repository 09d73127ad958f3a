// Plain stand-in for MasterAudio (a device: sound output): it logs the sounds played, and holds
// PlaylistController's ducking modes that MusicDucker uses.
using UnityEngine;

public static class MasterAudio
{
	public static void PlaySound(string soundGroupName) { Debug.Log("MasterAudio.PlaySound " + soundGroupName); }
}

public class PlaylistController : MonoBehaviour
{
	public enum AudioDuckingMode { NotDucking, SetToDuck, Ducked }
}
