/*
 * Checks the crowd from walkerActors in level 0. Walkers move over the ground at walking speed,
 * and the near-camera count matches a count made here. A killed walker stays down and returns
 * after the player goes 1000 units away and comes back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class walkerActorsTests
{
	[Fact]
	public void WalkOnTheGroundDieAndComeBackFarAway()
	{
		Game.Load(0);
		Game.Run(2);
		GameObject[] w = Host.Objects.Where(o => o.name == "Walker(Clone)").ToArray();
		Vector3[] p = w.Select(o => o.transform.position).ToArray();
		Game.Run(60);
		// 999 walkers, at 3 to 6 units a second, on the ground (none on the building)
		Assert.Equal(999, w.Count(o => o.activeSelf));
		// Sixty frames are one second, so the average distance walked equals the average speed.
		Assert.InRange(w.Average(o => Vector3.Distance(o.transform.position, p[System.Array.IndexOf(w, o)])), 3f, 6f);
		Assert.All(w, o => Assert.Equal(0f, o.transform.position.y));
		walkerActors city = Game.Get<walkerActors>("Citysys");
		Vector3 eye = Game.Find("Camera").transform.position;
		foreach (float r in new[] { 10f, 20f, 30f })
			Assert.Equal(w.Count(o => (o.transform.position + Vector3.up - eye).magnitude < r), city.GetWalkerCountNearCamera(r));
		city.KillWalker(w[0]);
		Vector3 at = w[0].transform.position;
		Game.Run(30);
		Assert.False(w[0].activeSelf);
		Assert.Equal(998, city.GetWalkerCountNearCamera(1000f));
		Transform player = Game.Find("Player").transform;
		// Going 1000 units away and back for two frames each is what lets the dead walker return.
		player.position = new Vector3(0f, 0f, -1000f);
		Game.Run(2);
		player.position = Vector3.zero;
		Game.Run(2);
		Assert.True(w[0].activeSelf);
		// It stood still while dead
		Assert.True(Vector3.Distance(at, w[0].transform.position) < 1f);
	}
}
