using UnityEngine;
using Xunit;

public class PlayerSimpleTests
{
	static void Near(Quaternion expected, Quaternion actual) { Assert.InRange(Quaternion.Angle(expected, actual), 0f, 0.1f); }

	[Fact]
	public void LooksAndWalks()
	{
		Game.Load(2);
		// PlayerSniper_Camera looks the same way, on a rig of its own
		GameObject rig = new GameObject("Rig");
		rig.AddComponent<PlayerSniper_Camera>();
		new GameObject("Camera").transform.parent = rig.transform;
		Transform body = Game.Find("Player").transform;
		Game.Run(10, "TurnX=3", "TurnY=2");
		foreach (Transform t in new[] { body, rig.transform })
		{
			Near(Quaternion.Euler(0f, 30f, 0f), t.rotation);
			Near(Quaternion.Euler(-20f, 30f, 0f), t.Find("Camera").rotation);
			Assert.Equal(t.position + Vector3.up * 4.4f, t.Find("Camera").position);
		}
		// Slight input is ignored; diagonals are no faster: 12 units a second
		Game.Run(30, "MoveX=0.2", "MoveY=0.2");
		Assert.Equal(Vector3.zero, body.position);
		Game.Run(60, "MoveX=1", "MoveY=1");
		Assert.InRange(Vector3.Distance(Quaternion.Euler(0f, 30f, 0f) * new Vector3(1f, 0f, -1f).normalized * 12f, body.position), 0f, 0.001f);
		// Walking keeps a fall going; pitch stops at straight up
		body.rigidbody.velocity = Vector3.down * 5f;
		Game.Run(1, "MoveY=1", "TurnY=200");
		Assert.Equal(-5f, body.rigidbody.velocity.y);
		foreach (Transform t in new[] { body, rig.transform })
		{
			Assert.Equal(1f, t.Find("Camera").forward.y, 3);
		}
	}
}
