using UnityEngine;

public class KillOnSoundEnd : MonoBehaviour {

	// Use this for initialization
	void Start () {
	if ( ! audio)
		{
			// Without an AudioSource there is nothing to wait on, so only this component goes and
			// the object stays.
			Destroy(this);
			enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	if (audio.isPlaying == false)
		{
			Destroy(gameObject);
		}
	}
}
