/*
 * Drives level 0 frame by frame and checks that Alien C fires at a player it sees, dies into a
 * null EnemyList slot with the dead texture, stays calm behind the building, and calms faster once
 * the player is dead.
 */
using UnityEngine;
using Xunit;

public class AlienEnemyTests
{
	[Fact]
	public void GuardSeesShootsAndDies()
	{
		Game.Load(0);
		Game.Run(2);
		// 15 units in front of Alien C, rifle drawn
		Game.Find("Player").transform.position = new Vector3(60f, 0f, 125f);
		Game.Run(150);
		Assert.True(AlienEnemy.EnemyList[2].ThinkSuspicion >= 2f);
		Assert.Equal(60f, Game.Get<PlayerSniper_Movement>("Player").Health);
		AlienCore core = Game.Get<AlienCore>("Alien C");
		core.Shot = true;
		Game.Run(1);
		// The list keeps its length of 3 because Update only destroys the AlienEnemy component, so
		// the dead guard's slot compares equal to null.
		Assert.Equal(3, AlienEnemy.EnemyList.Count);
		Assert.True(AlienEnemy.EnemyList[2] == null);
		Assert.Same(core.m_deadTexture, core.renderer.material.mainTexture);
	}

	[Fact]
	public void WallHidesAndDeadPlayerCalms()
	{
		Game.Load(0);
		Game.Run(2);
		Game.Find("Alien C").transform.position = new Vector3(40f, 0f, 80f);
		Transform player = Game.Find("Player").transform;
		// The building stands between them
		player.position = new Vector3(40f, 0f, 10f);
		Game.Run(60);
		// Unseen, suspicion falls 0.25 a second and clamps at 0, so after 60 frames it is exactly
		// 0.
		Assert.Equal(0f, AlienEnemy.EnemyList[2].ThinkSuspicion);
		player.position = new Vector3(40f, 0f, 60f);
		Game.Run(60);
		float seen = AlienEnemy.EnemyList[2].ThinkSuspicion;
		Assert.True(seen > 0.5f);
		// Dead: -1 activity and -1 notice bring it down faster than losing sight would
		Game.Get<PlayerSniper_Movement>("Player").Health = 0f;
		Game.Run(30);
		Assert.True(AlienEnemy.EnemyList[2].ThinkSuspicion < seen - 0.3f);
	}
}
