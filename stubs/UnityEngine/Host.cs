// Stands in for the Unity engine: the host's frame loop, time, input, level loading and screen.
// Host is the stand-in's own: Unity runs this loop itself, here the example (or a test) drives it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		const float FixedStep = 0.02f;

		static readonly List<GameObject> st_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> st_behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> st_destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, MethodInfo[]> st_methods = new Dictionary<Type, MethodInfo[]>();
		internal static readonly List<Collider> st_colliders = new List<Collider>();
		static readonly List<Rigidbody> st_bodies = new List<Rigidbody>();
		static bool st_inFrame;
		static int st_pendingLevel = -1;
		static float st_fixedTime;

		/// <summary>The level builders; Application.LoadLevel(n) runs builder n.</summary>
		public static readonly List<Action> Levels = new List<Action>();

		/// <summary>Every live object, in the order it was made.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get
			{
				foreach (GameObject go in st_objects.ToArray())
				{
					if (!go.m_destroyed)
					{
						yield return go;
					}
				}
			}
		}

		internal static void Register(GameObject go) { st_objects.Add(go); }

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour)
			{
				st_behaviours.Add((MonoBehaviour)c);
			}
			else if (c is Collider)
			{
				st_colliders.Add((Collider)c);
			}
			else if (c is Rigidbody)
			{
				st_bodies.Add((Rigidbody)c);
			}
		}

		/// <summary>
		/// One frame: Start for behaviours not yet started, FixedUpdate in steps of 0.02 s of scaled
		/// time, Update, LateUpdate, then due destroys and a pending level load.
		/// </summary>
		public static void Frame(float seconds)
		{
			st_inFrame = true;
			float delta = seconds * Time.timeScale;
			Time.time += delta;

			foreach (MonoBehaviour b in st_behaviours.ToArray())
			{
				if (Runs(b) && !b.m_started)
				{
					b.m_started = true;
					Call(b, 0);
				}
			}
			List<MonoBehaviour> running = st_behaviours.FindAll(b => b.m_started);

			for (st_fixedTime += delta; st_fixedTime >= FixedStep - 1e-6f; st_fixedTime -= FixedStep)
			{
				Time.deltaTime = FixedStep;
				Each(running, 3);
				foreach (Rigidbody body in st_bodies.ToArray())
				{
					if (body && body.gameObject.activeInHierarchy)
					{
						body.transform.position += body.velocity * FixedStep;
					}
				}
			}

			Time.deltaTime = delta;
			Each(running, 1);
			Each(running, 2);

			for (int i = 0; i < st_destroys.Count; i++)
			{
				if (st_destroys[i].Value <= Time.time)
				{
					DestroyNow(st_destroys[i].Key);
					st_destroys.RemoveAt(i--);
				}
			}
			Sweep();
			st_inFrame = false;
			if (st_pendingLevel >= 0)
			{
				int level = st_pendingLevel;
				st_pendingLevel = -1;
				LoadLevel(level);
			}
		}

		/// <summary>
		/// Empties the scene and starts time, input and the level list afresh.
		/// </summary>
		public static void Reset()
		{
			DestroyAll();
			Levels.Clear();
			Input.ResetAxes();
			Time.time = 0f;
			Time.timeScale = 1f;
			st_fixedTime = 0f;
			st_pendingLevel = -1;
			Application.loadedLevel = 0;
		}

		static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		static void Each(List<MonoBehaviour> behaviours, int method)
		{
			foreach (MonoBehaviour b in behaviours)
			{
				if (Runs(b))
				{
					Call(b, method);
				}
			}
		}

		// 0 Start, 1 Update, 2 LateUpdate, 3 FixedUpdate. An exception is logged and the frame goes
		// on, as in Unity.
		static void Call(MonoBehaviour b, int method)
		{
			MethodInfo[] methods;
			if (!st_methods.TryGetValue(b.GetType(), out methods))
			{
				string[] names = { "Start", "Update", "LateUpdate", "FixedUpdate" };
				methods = new MethodInfo[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					for (Type t = b.GetType(); t != typeof(MonoBehaviour) && methods[i] == null; t = t.BaseType)
					{
						methods[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					}
				}
				st_methods[b.GetType()] = methods;
			}
			if (methods[method] != null)
			{
				try
				{
					methods[method].Invoke(b, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			st_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform)
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.m_components)
				{
					c.m_destroyed = true;
				}
				go.transform.Detach();
			}
			else
			{
				((Component)obj).gameObject.m_components.Remove((Component)obj);
			}
			obj.m_destroyed = true;
		}

		static void Sweep()
		{
			st_objects.RemoveAll(o => o.m_destroyed);
			st_behaviours.RemoveAll(o => o.m_destroyed);
			st_colliders.RemoveAll(o => o.m_destroyed);
			st_bodies.RemoveAll(o => o.m_destroyed);
		}

		static void DestroyAll()
		{
			foreach (GameObject go in st_objects.ToArray())
			{
				DestroyNow(go);
			}
			st_destroys.Clear();
			Sweep();
		}

		internal static void LoadLevel(int level)
		{
			if (st_inFrame)
			{
				st_pendingLevel = level;
				return;
			}
			DestroyAll();
			Application.loadedLevel = level;
			Levels[level]();
		}
	}

	public static partial class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1f;
	}

	public static partial class Input
	{
		internal static readonly Dictionary<string, float> st_axes = new Dictionary<string, float>();

		public static float GetAxis(string axisName)
		{
			float value;
			return st_axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>Stand-in only: what the devices would report for this axis.</summary>
		public static void SetAxis(string axisName, float value) { st_axes[axisName] = value; }

		/// <summary>Stand-in only: every axis back to 0.</summary>
		public static void ResetAxes() { st_axes.Clear(); }
	}

	public static partial class Application
	{
		public static int loadedLevel { get; internal set; }

		// Destroys every object and runs the level's builder when the current frame ends.
		public static void LoadLevel(int index) { Host.LoadLevel(index); }
	}

	public static partial class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool lockCursor;
	}

	public static partial class Debug
	{
		public static void LogException(Exception e) { Console.Error.WriteLine(e); }
	}
}
