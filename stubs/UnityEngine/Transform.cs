// Stands in for the Unity engine: the Transform tree with local and world pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		Transform m_parent;
		readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		// The world matrix is kept until this transform or one above it moves.
		bool m_dirty = true;
		Matrix4x4 m_localToWorld;
		Matrix4x4 m_worldToLocal;

		void Changed()
		{
			if (!m_dirty)
			{
				m_dirty = true;
				foreach (Transform child in m_children)
				{
					child.Changed();
				}
			}
		}

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; Changed(); } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; Changed(); } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; Changed(); } }

		void Refresh()
		{
			if (m_dirty)
			{
				Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				m_localToWorld = m_parent == null ? local : m_parent.localToWorldMatrix * local;
				m_worldToLocal = m_localToWorld.inverse;
				m_dirty = false;
			}
		}

		public Matrix4x4 localToWorldMatrix { get { Refresh(); return m_localToWorld; } }
		public Matrix4x4 worldToLocalMatrix { get { Refresh(); return m_worldToLocal; } }

		public Vector3 position
		{
			get { return localToWorldMatrix.GetColumn(3); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
					Vector3 parentScale = value.lossyScale;
					m_localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
				}
				else
				{
					m_localScale = worldScale;
				}
				Changed();
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }

		// Direct children only, inactive ones too.
		public Transform Find(string name)
		{
			// A name containing slashes is compared whole against each direct child's name in this
			// stub, so it finds nothing, unlike Unity, which follows it as a path down through the
			// hierarchy.
			foreach (Transform child in m_children)
			{
				if (child.name == name)
				{
					return child;
				}
			}
			return null;
		}

		// A copy of the child list, so a loop that re-parents children sees them all.
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		internal void SetLocal(Transform parent, Transform source)
		{
			m_parent = parent;
			if (parent != null)
			{
				parent.m_children.Add(this);
			}
			m_localPosition = source.m_localPosition;
			m_localRotation = source.m_localRotation;
			m_localScale = source.m_localScale;
			Changed();
		}

		internal void Detach()
		{
			if (m_parent != null)
			{
				m_parent.m_children.Remove(this);
				m_parent = null;
			}
		}
	}
}
