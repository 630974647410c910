using System.Linq;
using UnityEngine;
using Xunit;

public class faceCameraRotateTests
{
	[Fact]
	public void TurnsAboutTheVerticalAwayFromTheCamera()
	{
		Game.Load(0);
		// The commander, Alien A, is in view: its TARGET marker shows below it
		Game.Run(3);
		Transform marker = Object.FindObjectsOfType<faceCameraRotate>().Single().transform;
		Game.Find("Player").transform.position = new Vector3(80f, 0f, 0f);
		Game.Run(2);
		Vector3 away = marker.position - Game.Find("Camera").transform.position;
		away.y = 0f;
		Assert.True(Vector3.Distance(away.normalized, marker.forward) < 1e-4f);
		Assert.Equal(1f, marker.up.y, 4);
	}
}
