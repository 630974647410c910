// Stands in for the Unity engine: ray casts against box and sphere colliders, and rigidbodies
// that move by their velocity (no gravity, no collisions).
namespace UnityEngine
{
	public static partial class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		// The nearest hit on an active collider whose layer is in the mask; a ray that starts
		// inside a collider does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			hitInfo.distance = float.MaxValue;
			Ray ray = new Ray(origin, direction);
			foreach (Collider c in Host.st_colliders)
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.enabled || c.m_destroyed || !c.gameObject.activeInHierarchy)
				{
					continue;
				}
				RaycastHit hit;
				if (c.Cast(ray, out hit) && hit.distance <= distance && hit.distance < hitInfo.distance)
				{
					hit.collider = c;
					hitInfo = hit;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public abstract partial class Collider : Component
	{
		public bool enabled = true;

		internal abstract bool Cast(Ray ray, out RaycastHit hit);
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Slab test in the box's own space, so it follows the transform's pose and scale.
		internal override bool Cast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin) - center;
			Vector3 d = toLocal.MultiplyVector(ray.direction);
			Vector3 half = size * 0.5f;
			float enter = float.MinValue, exit = float.MaxValue;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (Mathf.Abs(o[i]) > half[i])
					{
						return false;
					}
					continue;
				}
				float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
				if (t1 > t2)
				{
					float swap = t1; t1 = t2; t2 = swap;
				}
				if (t1 > enter)
				{
					enter = t1;
					axis = i;
				}
				exit = Mathf.Min(exit, t2);
			}
			if (axis < 0 || enter > exit || enter < 0f)
			{
				return false;
			}
			Vector3 localNormal = Vector3.zero;
			localNormal[axis] = -Mathf.Sign(d[axis]);
			Vector3 localPoint = o + d * enter + center;
			hit.point = transform.TransformPoint(localPoint);
			hit.normal = transform.TransformDirection(localNormal).normalized;
			hit.distance = (hit.point - ray.origin).magnitude;
			return true;
		}
	}

	public partial class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Cast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 scale = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
			Vector3 offset = ray.origin - transform.TransformPoint(center);
			float b = Vector3.Dot(offset, ray.direction);
			float c = offset.sqrMagnitude - r * r;
			if (c <= 0f || b > 0f || b * b - c < 0f)
			{
				return false;
			}
			hit.distance = -b - Mathf.Sqrt(b * b - c);
			hit.point = ray.GetPoint(hit.distance);
			hit.normal = (hit.point - transform.TransformPoint(center)).normalized;
			return true;
		}
	}

	public partial class Rigidbody : Component
	{
		/// <summary>
		/// Setting velocity is all this stub offers; Unity's Rigidbody also has mass, drag and
		/// useGravity, which is true by default.
		/// </summary>
		public Vector3 velocity;
	}
}
