/*
 * Drives PlayerSniper_Movement through climbing a ladder, mouse look with a pitch limit, scope
 * zoom, the turn lock while scoped and the holster toggle. It also checks that a dead player no
 * longer moves or turns. Poses are read from the Player and Camera transforms after runs of 1/60 s
 * frames.
 */
using UnityEngine;
using Xunit;

public class PlayerSniper_MovementTests
{
	[Fact]
	public void LadderLookZoomAndDeath()
	{
		Game.Load(0);
		Game.Run(2);
		PlayerSniper_Movement movement = Game.Get<PlayerSniper_Movement>("Player");
		Transform player = movement.transform;
		// Walk forward to the ladder's foot at (40, 0, 29) and climb it
		player.position = new Vector3(40f, 0f, 24f);
		Game.Run(30, "MoveX=-1");
		Assert.False(movement.GetBeingNormal());
		Assert.True(player.position.y > 0f);
		Game.Run(150, "MoveX=-1");
		Assert.True(movement.GetBeingNormal());
		Assert.Equal(30f, player.position.y, 3);
		Assert.InRange(player.position.z, 30f, 50f);

		Game.Run(10, "TurnX=1", "TurnY=1");
		Transform camera = Game.Find("Camera").transform;
		// Ten frames at TurnX=1 give 10 degrees of yaw, one degree per frame at full input, and
		// TurnY does the same for pitch.
		Assert.Equal(10f, player.eulerAngles.y, 3);
		Assert.Equal(Mathf.Sin(10f * Mathf.Deg2Rad), camera.forward.y, 3);
		Assert.Equal(player.position + new Vector3(0f, 4.4f, 0f), camera.position);
		// Pitch stops at straight up
		Game.Run(6, "TurnY=40");
		Assert.Equal(1f, camera.forward.y, 3);
		Game.Run(60, "Aim=1");
		Assert.Equal(10f, camera.camera.fieldOfView, 3);

		movement.Health = 0f;
		Vector3 at = player.position;
		Game.Run(10, "MoveX=-1", "TurnX=1");
		Assert.Equal(at, player.position);
		Assert.Equal(10f, player.eulerAngles.y, 3);
	}

	[Fact]
	public void TurnLockWhileScoped()
	{
		Game.Load(0);
		Game.Run(60, "Aim=1");
		Game.Run(30, "Aim=1", "TurnX=100");
		// Thirty frames at TurnX=100 would add 3000 degrees if turning were free.
		Assert.Equal(10f, Game.Find("Player").transform.eulerAngles.y, 2);
	}

	[Fact]
	public void HolsterTogglesOncePerPress()
	{
		Game.Load(0);
		PlayerSniper_Rifle rifle = Game.Get<PlayerSniper_Rifle>("Rifle");
		Game.Run(1, "Holster=1");
		Game.Run(70);
		Assert.True(rifle.GetHolstered());
		// Holding the button for 140 frames must toggle only once, so the rifle comes out and
		// stays out.
		Game.Run(140, "Holster=1");
		Assert.False(rifle.GetHolstered());
	}
}
