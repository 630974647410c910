// Stands in for the Unity engine: the render side and audio. They keep what is set on them and
// draw or play nothing; a sound "plays" for its clip's length of game time.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
	}

	public partial class Light : Behaviour
	{
		public float intensity = 0.5f;
		public float shadowStrength = 1f;
		public Color color = Color.white;
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static partial class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static Color fogColor;
		public static Color ambientLight;
	}

	public partial class Texture : Object { }

	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public partial class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }
		/// <summary>
		/// Copies only color and mainTexture; Unity's copy constructor takes the shader and every
		/// property.
		/// </summary>
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
		Material m_material = new Material();

		/// <summary>
		/// An assigned material is kept and returned as is, so renderers given the same one share
		/// its edits; Unity's getter instead makes a copy for this renderer on first access.
		/// </summary>
		public Material material { get { return m_material; } set { m_material = value; } }

		internal override void OnCloned() { m_material = new Material(m_material); }
	}

	public partial class MeshRenderer : Renderer { }

	public partial class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public partial class LineRenderer : Renderer
	{
		List<Vector3> m_positions = new List<Vector3>();

		public void SetVertexCount(int count)
		{
			while (m_positions.Count < count)
			{
				m_positions.Add(Vector3.zero);
			}
			m_positions.RemoveRange(count, m_positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

		// Stand-in only: what was set, for a reader.
		public int vertexCount { get { return m_positions.Count; } }
		public Vector3 GetPosition(int index) { return m_positions[index]; }
		public Color startColor { get; private set; }
		public Color endColor { get; private set; }
	}

	public partial class TrailRenderer : Renderer
	{
		public bool autodestruct;
	}

	public partial class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	// Editor drawing; the stand-in draws nothing.
	public static partial class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public partial class AudioClip : Object
	{
		public float length { get; private set; }

		// A blank clip of lengthSamples / frequency seconds.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = lengthSamples / (float)frequency;
			return clip;
		}
	}

	public partial class AudioSource : Behaviour
	{
		AudioClip m_clip;
		float m_startTime = float.NegativeInfinity;

		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public float dopplerLevel = 1f;
		public float spread;

		// Another clip stops the one playing.
		public AudioClip clip
		{
			get { return m_clip; }
			set
			{
				if (value != m_clip)
				{
					Stop();
				}
				m_clip = value;
			}
		}

		public void Play() { m_startTime = m_clip ? Time.time : float.NegativeInfinity; }
		public void Stop() { m_startTime = float.NegativeInfinity; }

		public bool isPlaying
		{
			// Play time ignores pitch in this stub; in Unity a higher pitch finishes the clip
			// sooner.
			get { return m_clip && m_startTime > float.NegativeInfinity && (loop || Time.time - m_startTime < m_clip.length); }
		}
	}
}
