using System.Linq;
using UnityEngine;
using Xunit;

public class cityWalkerNodeTests
{
	static string[] Links(string node) { return Game.Get<cityWalkerNode>(node).GetLinks().Select(n => n.name).OrderBy(n => n).ToArray(); }

	[Fact]
	public void LinksGroundAndWeights()
	{
		Game.Load(0);
		Game.Get<cityWalkerNode>("Node1").m_pathWeight = 3f;
		Game.Get<cityWalkerNode>("Node3").m_maxLinkDistance = 100f;
		Game.Run(1);
		cityWalkerNode node = Game.Get<cityWalkerNode>("Node0");
		// The building stands between Node0 and Node2
		Assert.Equal(new[] { "Node1", "Node3", "Node4", "Node5" }, Links("Node0"));
		// Node1 and Node5 are too far from Node3 (139 units), Node0 too (160)
		Assert.Equal(new[] { "Node2", "Node4" }, Links("Node3"));
		Assert.Equal(new Vector3(0f, 0f, 100f), node.GetPathPosition());
		// width 10 times weight: 30 + 10 + 10 + 10
		Assert.Equal(60f, node.GetMaxWeight());
	}
}
