/*
 * Reads the weights and values on the Player's PlayerSniper_Stealth as the player moves: into open
 * light, into the building's shadow, and onto a walker. It also reads them as the rifle is raised,
 * as the player stands 25 units up, and after death. Two frames run after each change before
 * reading.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerSniper_StealthTests
{
	[Fact]
	public void LightAndCrowd()
	{
		Game.Load(0);
		Game.Run(2);
		PlayerSniper_Stealth stealth = Game.Get<PlayerSniper_Stealth>("Player");
		Transform player = stealth.transform;
		player.position = new Vector3(200f, 0f, 0f);
		Game.Run(2);
		Assert.Equal(1f, stealth.LightWeight);
		Assert.Equal(1f, stealth.CrowdWeight);
		Assert.Equal(1f, stealth.NoticeValue);
		// The building's shadow from the sun at 14:00
		player.position = new Vector3(55f, 0f, 25f);
		Game.Run(2);
		Assert.Equal(-0.5f, stealth.LightWeight);
		// Standing on the first active walker puts the player inside the crowd.
		player.position = Host.Objects.First(o => o.name.StartsWith("Walker") && o.activeInHierarchy).transform.position;
		Game.Run(2);
		Assert.True(stealth.CrowdWeight < 0f);
	}

	[Fact]
	public void ActivityFromRifleHeightAndDeath()
	{
		Game.Load(0);
		Game.Run(2);
		PlayerSniper_Stealth stealth = Game.Get<PlayerSniper_Stealth>("Player");
		Assert.Equal(2f, stealth.ActivityValue);
		Game.Run(60, "Aim=1");
		Assert.Equal(6f, stealth.ActivityValue);
		stealth.transform.position = new Vector3(200f, 25f, 0f);
		Game.Run(2);
		Assert.Equal(3f, stealth.ActivityValue);
		Game.Get<PlayerSniper_Movement>("Player").Health = 0f;
		Game.Run(1);
		// Death sets both the activity and the notice value to -1.
		Assert.Equal(-1f, stealth.ActivityValue);
		Assert.Equal(-1f, stealth.NoticeValue);
	}
}
