/*
 * Creates a temporary object at the given position with a 3D audio source, plays the clip once,
 * and attaches KillOnSoundEnd so the object destroys itself when playback stops. The object is
 * returned to the caller.
 */
using UnityEngine;

public class SoundPlayer {
	
	public static GameObject playOneShot( AudioClip n_clip , Vector3 position, Transform n_parent = null)
	{
		GameObject soundbox = new GameObject();
		
		soundbox.transform.position	= position;
		soundbox.transform.parent	= n_parent;
		soundbox.name				= "Oneshot Sound";
		
		AudioSource source			= soundbox.AddComponent<AudioSource>();
		
		source.clip					= n_clip;
		source.minDistance			= 6;
		source.maxDistance			= 50;
		source.rolloffMode			= AudioRolloffMode.Logarithmic;
		source.dopplerLevel			= 0.5f;
		source.spread				= 90;
		
		source.volume				= 1;
		source.pitch				= 1;
		
		source.Play();
		soundbox.AddComponent<KillOnSoundEnd>();
		
		return soundbox;
	}
}
