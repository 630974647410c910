/*
 * A one-shot from SoundPlayer lasts as long as its clip. Here that is 22050 samples at 44100 Hz,
 * half a second or 30 frames, after which the object goes.
 */
using UnityEngine;
using Xunit;

public class SoundPlayerTests
{
	[Fact]
	public void OneShotGoesWhenItsClipHasPlayed()
	{
		Game.Load(0);
		Game.Get<walkerActors>("Citysys").enabled = false;
		GameObject sound = SoundPlayer.playOneShot(AudioClip.Create("bang", 22050, 1, 44100, false), Vector3.one);
		// Without a sound only KillOnSoundEnd goes
		GameObject silent = new GameObject("silent");
		silent.AddComponent<KillOnSoundEnd>();
		Game.Run(29);
		Assert.True(sound.audio.isPlaying);
		Assert.Equal(Vector3.one, sound.transform.position);
		Game.Run(2);
		Assert.False(sound);
		Assert.True(silent);
		Assert.Null(silent.GetComponent<KillOnSoundEnd>());
	}
}
