/*
 * Fires three copies of the Projectile object, each aimed by LookRotation from its start at its
 * target. One goes at the player, one at a walker's body from one unit to its side, and one down
 * at the ground. The test then checks their speed, that all are gone, the damage and kill, and the
 * impact effects left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class enemyProjectileTests
{
	static GameObject Shot(Vector3 from, Vector3 to)
	{
		return (GameObject)Object.Instantiate(Game.Find("Projectile"), from, Quaternion.LookRotation(to - from));
	}

	[Fact]
	public void HitsPlayerWalkerAndGround()
	{
		Game.Load(0);
		Game.Run(3);
		GameObject walker = Host.Objects.First(o => o.name == "Walker(Clone)");
		Vector3 body = walker.transform.position + Vector3.up * 3f;
		GameObject[] shots = {
			Shot(new Vector3(0f, 2.5f, -4f), new Vector3(0f, 2.5f, 0f)),
			Shot(body + Vector3.right, body),
			Shot(new Vector3(0f, 2f, -20f), new Vector3(0f, 0f, -20f)) };
		TrailRenderer trail = shots[2].transform.Find("trail").GetComponent<TrailRenderer>();
		Game.Run(1);
		// 20 units a second
		Assert.Equal(-4f + 1f / 3f, shots[0].transform.position.z, 4);
		Game.Run(14);
		// A destroyed Unity object compares false, so this checks that all three are gone.
		Assert.True(shots.All(s => !s));
		// One hit takes health from 100 to 60.
		Assert.Equal(60f, Game.Get<PlayerSniper_Movement>("Player").Health);
		Assert.False(walker.activeSelf);
		Assert.True(trail.autodestruct);
		// Blood on the player and the walker, an impact on the ground
		Assert.Equal(3, Host.Objects.Count(o => o.name == "impactEffect"));
		Assert.Contains(Host.Objects, o => o.name == "impactEffect" && o.transform.position == new Vector3(0f, 0f, -20f));
	}
}
