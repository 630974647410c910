using System.Linq;
using UnityEngine;
using Xunit;

public class indicatorRotateInTests
{
	[Fact]
	public void SwingsInStaysSwingsOutAndGoes()
	{
		Game.Load(0);
		Game.Get<walkerActors>("Citysys").enabled = false;
		Game.Run(2);
		// The mission's FIND THE TARGET pop-up, made on the first frame
		Transform pop = Host.Objects.First(o => o.name == "ScreenPop(Clone)").transform;
		float[] angles = new float[4];
		for (int i = 0; i < 4; i++)
		{
			Game.Run(new[] { 14, 40, 210, 30 }[i]);
			angles[i] = Quaternion.Angle(pop.localRotation, Quaternion.identity);
		}
		Assert.InRange(angles[0], 10f, 80f);
		// Still turned a degree from 1 s to 4.4 s
		Assert.InRange(angles[1], 1f, 1.1f);
		Assert.Equal(angles[1], angles[2]);
		Assert.InRange(angles[3], 10f, 95f);
		Game.Run(20);
		Assert.False(pop);
	}
}
