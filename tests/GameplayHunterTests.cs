using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayHunterTests
{
	static bool Has(string text) { return Game.Texts().Contains(text); }

	[Fact]
	public void FindKillEscapeComplete()
	{
		Game.Load(0);
		Game.Run(1);
		Assert.True(Has("FIND THE TARGET"));
		Assert.False(Has("TIME TO KILL"));
		// Alien A, the commander, is straight ahead
		Game.Run(60, "Aim=1");
		Assert.True(Has("TIME TO KILL") && Has("TARGET"));
		AudioSource music = Game.Get<AudioSource>("Gameplay");
		Assert.Equal("musicSeek", music.clip.name);
		Assert.False(Has("ESCAPE"));
		Game.Run(1, "Aim=1", "Fire=1");
		Game.Run(3);
		// The pop, and a 3D marker and a HUD text on each of the two zones
		Assert.Equal(8, Game.Texts().Count(t => t == "ESCAPE"));
		Assert.False(Has("TARGET"));
		Assert.Equal("musicEscape", music.clip.name);
		Assert.True(music.isPlaying);
		// Only in the zone at (200, 0, 0), not in the one at (0, 0, -60)
		Game.Find("Player").transform.position = new Vector3(200f, 0f, 0f);
		Game.Run(30);
		Assert.True(Has("MISSION COMPLETE"));
		Assert.True(Time.timeScale < 1f);
		Game.Run(300);
		Assert.False(Has("MISSION COMPLETE"));
		Assert.False(Game.Get<AlienCore>("Alien A").Shot);
	}

	[Fact]
	public void CommanderPickedOnceAndKilledUnseen()
	{
		// Only Alien A can be one
		Game.Load(0);
		Game.Get<GameplayHunter>("Gameplay").m_commanderCount = 2;
		Game.Run(60);
		Assert.True(Has("TIME TO KILL"));
		Assert.Equal(2, Game.Texts().Count(t => t == "TARGET"));
		// Shot from behind before it was ever seen
		Game.Load(0);
		Game.Run(1, "TurnX=180");
		Game.Get<AlienCore>("Alien A").Shot = true;
		Game.Run(10);
		Assert.True(Has("ESCAPE"));
		Assert.False(Has("TIME TO KILL"));
	}

	[Fact]
	public void DeathFailsAndReloadsAfterFourSeconds()
	{
		Game.Load(0);
		Game.Run(2);
		Game.Get<PlayerSniper_Movement>("Player").Health = 0f;
		Game.Run(230);
		Assert.True(Has("MISSION FAILURE"));
		Game.Run(20);
		Assert.False(Has("MISSION FAILURE"));
		Assert.Equal(100f, Game.Get<PlayerSniper_Movement>("Player").Health);
	}
}
