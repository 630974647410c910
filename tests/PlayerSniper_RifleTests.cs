using UnityEngine;
using Xunit;

public class PlayerSniper_RifleTests
{
	static PlayerSniper_Rifle Load()
	{
		Game.Load(0);
		// No crowd: it costs time and plays no part here
		Game.Get<walkerActors>("Citysys").enabled = false;
		return Game.Get<PlayerSniper_Rifle>("Rifle");
	}

	[Fact]
	public void ScopesShootsAndWorksTheBolt()
	{
		PlayerSniper_Rifle rifle = Load();
		// From rest, Aim and Fire only start raising it that frame
		Game.Run(40);
		Game.Run(1, "Aim=1", "Fire=1");
		Assert.Equal(PlayerSniper_Rifle.HoldState.AIM, rifle.GetHoldState());
		Assert.False(Game.Get<AlienCore>("Alien A").Shot);
		Game.Run(60, "Aim=1");
		Assert.Equal(PlayerSniper_Rifle.HoldState.SCOPE, rifle.GetHoldState());
		Assert.Equal(10f, Game.Get<Camera>("Camera").fieldOfView);
		Assert.True(Game.Find("scope").activeSelf);
		Assert.False(Game.Find("model").activeSelf);
		// Alien A stands straight ahead
		Game.Run(1, "Aim=1", "Fire=1");
		Assert.True(Game.Get<AlienCore>("Alien A").Shot);
		// Aim let go to take the bolt, then the look input opens and closes it
		Game.Run(2);
		Game.Run(30, "Aim=1", "TurnX=1");
		Game.Run(30, "Aim=1", "TurnX=-1");
		Assert.Equal(PlayerSniper_Rifle.HoldState.SCOPE, rifle.GetHoldState());
		// With Aim half pressed it goes back to AIM
		Game.Run(1, "Aim=1", "Fire=1");
		Game.Run(2);
		Game.Run(30, "Aim=0.5", "TurnX=1");
		Game.Run(30, "Aim=0.5", "TurnX=-1");
		Assert.Equal(PlayerSniper_Rifle.HoldState.AIM, rifle.GetHoldState());
	}

	[Fact]
	public void WallWithinReachDropsItToRelax()
	{
		PlayerSniper_Rifle rifle = Load();
		// 1.5 in front of the building
		Game.Find("Player").transform.position = new Vector3(35f, 0f, 28.5f);
		Game.Run(30, "Aim=1");
		Assert.Equal(PlayerSniper_Rifle.HoldState.RELAX, rifle.GetHoldState());
	}

	[Fact]
	public void HolsterSlidesItAwayAndHidesIt()
	{
		PlayerSniper_Rifle rifle = Load();
		Game.Run(30, "Holster=1");
		Assert.True(Game.Find("model").activeSelf);
		Game.Run(40);
		Assert.True(rifle.GetHolstered());
		Assert.False(Game.Find("model").activeSelf);
	}
}
