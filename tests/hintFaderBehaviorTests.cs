using UnityEngine;
using Xunit;

public class hintFaderBehaviorTests
{
	static float Alpha(float z)
	{
		// The hint stands at (0, 3, 30); no crowd, for time
		Game.Get<walkerActors>("Citysys").enabled = false;
		Game.Find("Player").transform.position = new Vector3(0f, 0f, z);
		Game.Run(40);
		return Game.Get<TextMesh>("Hint").color.a;
	}

	[Fact]
	public void FadesInNearOutNearerOnce()
	{
		Game.Load(0);
		Assert.Equal(0f, Alpha(-6f));
		Assert.Equal(1f, Alpha(-4f));
		Assert.Equal(1f, Alpha(12f));
		Assert.Equal(0f, Alpha(14f));
		Assert.False(Game.Get<Renderer>("Hint").enabled);
		// Not again on the level's next load
		Application.LoadLevel(0);
		Assert.Equal(0f, Alpha(0f));
	}
}
