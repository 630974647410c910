/*
 * Checks the HUD under the Canvas object: the light, crowd, notice and health texts, the suspicion
 * rings with their ? and ! marks, and a text marker for a point behind the player. Each test loads
 * level 0, moves the player or sets its health, and runs a few frames. Then it reads TextMesh
 * texts, a renderer's alpha, LineRenderer points or local positions. Hud reaches only direct
 * children of Canvas, because Transform.Find looks no deeper.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerSniper_2DTests
{
	static Transform Hud(string name) { return Game.Find("Canvas").transform.Find(name); }

	static string Text(string name) { return Hud(name).GetComponent<TextMesh>().text; }

	[Fact]
	public void TextsFollowStealthAndHealth()
	{
		Game.Load(0);
		Transform player = Game.Find("Player").transform;
		player.position = new Vector3(200f, 0f, 0f);
		Game.Run(3);
		Assert.Equal("IN LIGHT", Text("textShadow"));
		Assert.Equal("ALONE", Text("textCrowd"));
		Assert.Equal("PRACTICALLY NAKED", Text("textNotice"));
		Assert.Equal("", Text("textDead"));
		// This point lies in the building's shadow, the same spot the stealth tests use.
		player.position = new Vector3(55f, 0f, 25f);
		Game.Get<PlayerSniper_Movement>("Player").Health = 30f;
		Game.Run(2);
		Assert.Equal("IN SHADOW", Text("textShadow"));
		Assert.Equal("ALSO HURT", Text("textDead"));
		Assert.Equal(0.7f, Hud("deadColorEffect").renderer.material.color.a, 3);
		// A health below zero, not only exactly zero, must give the dead text and the INVISIBLE
		// notice.
		Game.Get<PlayerSniper_Movement>("Player").Health = -10f;
		Game.Run(1);
		Assert.Equal("ALSO DEAD", Text("textDead"));
		Assert.Equal("INVISIBLE", Text("textNotice"));
	}

	/// <summary>
	/// The gap between points 0 and 36 of the ring's line shows how much of the ring is drawn: the
	/// asserts expect 0 for an empty ring and 1 at fill 0.5, so these rings have a radius of 0.5.
	/// </summary>
	static float Ends(hudCircleIndicator ring)
	{
		LineRenderer line = ring.GetComponent<LineRenderer>();
		return Vector3.Distance(line.GetPosition(0), line.GetPosition(36));
	}

	[Fact]
	public void SuspicionRingAndMark()
	{
		Game.Load(0);
		// In sight of Alien C, the third in EnemyList
		Game.Find("Player").transform.position = new Vector3(60f, 0f, 125f);
		Game.Run(3);
		// Rings are taken in Host.Objects order among active objects, two per enemy. So Alien C,
		// the third enemy, owns indices 4 and 5 after A's 0-1 and B's 2-3.
		hudCircleIndicator[] rings = Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<hudCircleIndicator>()).Where(c => c != null).ToArray();
		// The third HudText clone is likewise read as Alien C's mark.
		TextMesh mark = Host.Objects.Where(o => o.name == "HudText(Clone)").ElementAt(2).GetComponent<TextMesh>();
		Assert.Equal("?", mark.text);
		Assert.True(rings[4].transform.localPosition.z > -0.5f);
		// Top ring of C filling; bottom one empty, so its line's ends meet
		Assert.True(rings[4].m_fillPercentage > 0f);
		Assert.Equal(0f, Ends(rings[5]), 3);
		Game.Run(60);
		Assert.Equal("!", mark.text);
		Assert.Equal(0.5f, rings[4].m_fillPercentage);
		// Half a ring: its ends lie a diameter apart
		Assert.Equal(1f, Ends(rings[4]), 3);
	}

	[Fact]
	public void TextMarkerPinnedToEdgeWhenBehind()
	{
		Game.Load(0);
		Game.Run(2);
		Game.Get<PlayerSniper_2D>("Canvas").AddTextIndicator(new Vector3(0f, 0f, -60f), "ESCAPE");
		Game.Run(1);
		// The last HudText clone is the one AddTextIndicator just made.
		Transform marker = Host.Objects.Last(o => o.name == "HudText(Clone)").transform;
		Assert.Equal("ESCAPE", marker.GetComponent<TextMesh>().text);
		// Behind and below the eyes: pinned to the bottom of the 0.6 ring
		Assert.InRange(marker.localPosition.y, -0.65f, -0.55f);
		Assert.Equal(0.02f, Host.Objects.Last(o => o.name == "HudPointer(Clone)").transform.localPosition.z, 3);
	}
}
