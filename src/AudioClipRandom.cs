using UnityEngine;

public class AudioClipRandom : MonoBehaviour {
	public AudioClip[] list_clip;

	void Awake() {
		AudioSource audio = GetComponent<AudioSource>();
		// Picks a random clip index in range of list_clip (the bounds are inclusive); the list must not be empty.
		int index = AbUtilRand.RandRange(0, list_clip.Length-1);
		AudioClip clip = list_clip[index];
		audio.clip = clip;
		if(audio.playOnAwake) {
			audio.Play();
		}
	}
}
