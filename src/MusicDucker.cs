using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class MusicDucker : MonoBehaviour
{
	public float duckedVolumeMultiplier = 0.5f;
	public int duckedTimePercentage = 50;
	static AudioSource statAudio;

	// Ducking props
	static PlaylistController.AudioDuckingMode duckingMode;
	static float timeToStartUnducking; // when the clip time has reached ducked time
	static float timeToFinishUnducking; // when the clip has finished
	static float statDuckedTimePercentage;
	public static float statDuckedVolumeMultiplier;
	// Variables needed to manipulate by duckedVolume over time
	static float originalMusicVolume;
	static float initialDuckVolume;
	static float duckRange;
	
	void Awake()
	{
		useGUILayout = false;
		duckingMode = PlaylistController.AudioDuckingMode.NotDucking;
		statDuckedTimePercentage = duckedTimePercentage * 0.01f;
		statDuckedVolumeMultiplier = duckedVolumeMultiplier;
		statAudio = audio;
	}
	
	void Start ()
	{ SetDuckProperties(); }

	void FixedUpdate ()
	{
		AudioDucking();
	}
	
	void AudioDucking ()
	{
		switch(duckingMode) {
			case PlaylistController.AudioDuckingMode.NotDucking :
				// We are not ducking
				break;
			case PlaylistController.AudioDuckingMode.SetToDuck :
				ActiveAudio.volume = initialDuckVolume;
				duckingMode = PlaylistController.AudioDuckingMode.Ducked;
				break;
			case PlaylistController.AudioDuckingMode.Ducked :
				// Past the end, snap back to the original volume. Between start and end, rise
				// linearly from the ducked volume.
				if(Time.time >= timeToFinishUnducking) {
					ActiveAudio.volume = originalMusicVolume;
					duckingMode = PlaylistController.AudioDuckingMode.NotDucking;
				}
				else if(Time.time >= timeToStartUnducking) {
					// If the current time is larger than our duck time then remove ducking
					//	Calculate the vol and divide by the remaining time to determine rate of increase
					ActiveAudio.volume =
						initialDuckVolume +
							((((Time.time - timeToStartUnducking) /
								(timeToFinishUnducking - timeToStartUnducking))) * duckRange);
				}
				break;
		}
	}
	
	// Called to set track as ducked
	public static void DuckMusicForTime (float duckLength, float pitch)
	{
		// Pitch changes real playback time: a 2s clip at pitch 2 lasts 1s.
		float actualDuckLength = duckLength / pitch;
		
		duckingMode = PlaylistController.AudioDuckingMode.SetToDuck;
		timeToFinishUnducking = Time.time + actualDuckLength;
		// The rise starts after this fraction of the duck: 50 percent of 4s starts it at 2s.
		timeToStartUnducking = Time.time + (actualDuckLength * statDuckedTimePercentage);
	}

	public static AudioSource ActiveAudio { // this avoids NRE as long as there is MusicDucker on the scene
		get { return statAudio; }
	}
	
	static void SetDuckProperties ()
	{
		// Read once in Start, so later music volume changes are not picked up. Volume 0.8 with
		// multiplier 0.5 gives 0.4 ducked and a 0.4 range.
		originalMusicVolume = ActiveAudio.volume;
		initialDuckVolume = statDuckedVolumeMultiplier * originalMusicVolume;
		duckRange = originalMusicVolume - initialDuckVolume;
	}
}
