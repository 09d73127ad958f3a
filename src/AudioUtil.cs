using UnityEngine;

public static class AudioUtil
{
	// Gets the current progress percentage of an AudioSource
	public static float GetAudioPlayedPercentage (AudioSource source)
	{
        // Get file progress time
		float playedPercentage = (source.time / source.clip.length) * 100;
		
		return playedPercentage;
	}
}
