using UnityEngine;
using Xunit;

public class worldEnvironmentUpdaterTests
{
	[Fact]
	public void SunAtDawnNoonAndNight()
	{
		Game.Load(1);
		worldEnvironmentUpdater sky = Game.Get<worldEnvironmentUpdater>("Lightsys");
		// time; sun forward y from, to; sun intensity; sky blue (dawn tinted, day, night)
		float[,] cases = { { 600f, -0.15f, 0.15f, 0.039f, 0.27f }, { 1200f, -1f, -0.7f, 0.6f, 0.92f }, { 0f, 0.9f, 1f, 0f, 0.14f } };
		for (int i = 0; i < 3; i++)
		{
			sky.m_timeOfDay = cases[i, 0];
			Game.Run(2);
			Assert.InRange(sky.m_lightSun.transform.forward.y, cases[i, 1], cases[i, 2]);
			Assert.Equal(cases[i, 3], sky.m_lightSun.intensity, 3);
			Assert.Equal(cases[i, 4], Game.Get<Camera>("Camera").backgroundColor.b, 2);
		}
	}
}
