/*
 * Fires the scoped rifle, then works the bolt and checks the smoke line on particleSmoke. It
 * starts at the barrel, rises, and its start alpha falls from 1 to 0 after the bolt closes.
 */
using UnityEngine;
using Xunit;

public class lineRendererSmokeTests
{
	[Fact]
	public void RisesFromTheBarrelAndFades()
	{
		Game.Load(0);
		Game.Get<walkerActors>("Citysys").enabled = false;
		Game.Run(60, "Aim=1");
		Game.Run(1, "Aim=1", "Fire=1");
		Game.Run(2);
		// The bolt opened slowly: smoke while it moves
		Game.Run(60, "Aim=1", "TurnX=0.05");
		LineRenderer line = Game.Get<LineRenderer>("particleSmoke");
		Vector3 barrel = line.transform.position;
		Assert.True(Vector3.Distance(barrel, line.GetPosition(0)) < 0.1f);
		Assert.True(line.GetPosition(9).y > barrel.y + 0.2f);
		Assert.Equal(1f, line.startColor.a);
		Game.Run(30, "Aim=1", "TurnX=1");
		Game.Run(30, "Aim=1", "TurnX=-1");
		Assert.InRange(line.startColor.a, 0.1f, 0.9f);
		Game.Run(20);
		Assert.Equal(0f, line.startColor.a);
		Assert.True(line.GetPosition(0).y > line.transform.position.y);
	}
}
