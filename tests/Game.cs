using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One host, one scene: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads one of the example's levels with the stand-in's host and plays its frames.
/// </summary>
static class Game
{
	public static void Load(int level)
	{
		Host.Reset();
		Random.seed = 7;
		// What the game does before it reloads a level, and the hint shown once per run.
		AlienEnemy.ResetState();
		typeof(hintFaderBehavior).GetField("st_visible", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
		Program.RegisterLevels();
		Application.LoadLevel(level);
	}

	/// <summary>Holds the axes ("Aim=1") for that many frames of 1/60 s; other axes are 0.</summary>
	public static void Run(int frames, params string[] axes)
	{
		Dictionary<string, float> held = new Dictionary<string, float>();
		foreach (string axis in axes)
		{
			string[] pair = axis.Split('=');
			held[pair[0]] = float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture);
		}
		Program.Hold(held, frames);
	}

	public static GameObject Find(string name) { return Host.Objects.First(o => o.name == name); }

	public static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

	public static string[] Texts()
	{
		return Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<TextMesh>() != null)
			.Select(o => o.GetComponent<TextMesh>().text).ToArray();
	}
}
