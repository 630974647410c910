/*
 * Steps level 1's camera with Host.Frame at 0.05 s. For the first 61 frames it holds an overview
 * 300 units from the origin at a 50 degree field of view. Then it hangs 70 units above the nearest
 * path node, looks down at 80 degrees, and follows a link before returning to the overview.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class worldCameraPannerTests
{
	[Fact]
	public void OverviewPanAlongALinkAndBack()
	{
		Game.Load(1);
		Camera cam = Game.Get<Camera>("Camera");
		for (int f = 0; f < 61; f++) Host.Frame(0.05f);
		Assert.Equal(50f, cam.fieldOfView);
		Assert.Equal(300f, cam.transform.position.magnitude, 2);
		// After 3 s: top-down, 70 above a node, heading along a link at 20 units a second
		Host.Frame(0.05f);
		Vector3 from = cam.transform.position, last = from, up = Vector3.up * 70f;
		cityWalkerNode start = Object.FindObjectsOfType<cityWalkerNode>().OrderBy(n => Vector3.Distance(n.GetPathPosition() + up, from)).First();
		// One unit past the node: 20 units a second times 0.05 s is one unit per frame.
		Assert.Equal(1f, Vector3.Distance(start.GetPathPosition() + up, from), 3);
		Assert.Equal(80f, cam.fieldOfView);
		Assert.Equal(Vector3.down, cam.transform.forward);
		int frames = 0;
		for (; cam.fieldOfView == 80f && frames < 200; frames++)
		{
			last = cam.transform.position;
			Host.Frame(0.05f);
		}
		// The loop counts one frame past the last one at 80 degrees, so frames-1 steps of one unit
		// each separate from and last.
		Assert.Equal(frames - 1, Vector3.Distance(from, last), 1);
		// Back to the overview from 95% of the way
		Assert.Contains(start.GetLinks(), n => Vector3.Distance(Vector3.Lerp(start.GetPathPosition(), n.GetPathPosition(), 0.95f) + up, last) < 1f);
		Assert.Equal(50f, cam.fieldOfView);
	}
}
