// Stand-in for the engine's Transform, written for this port: the position, rotation and scale of
// an object in a parent hierarchy, with the world values derived from the local ones.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		/// <summary>
		/// Keeps local position, rotation and scale with a parent link and a child list. World
		/// values and matrices are worked out on each read by walking up the parents, and the world
		/// setters turn the value back into a local one through the parent.
		/// </summary>
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;
		[NonSerialized]
		internal Transform m_parent;
		[NonSerialized]
		internal readonly List<Transform> m_children = new List<Transform>();

		#region Local
		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}
		#endregion

		#region World
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 __local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? __local : m_parent.localToWorldMatrix * __local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// This property is private in this stub, while Unity's Transform exposes lossyScale
		/// publicly.
		/// </summary>
		Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p_point)
		{
			return localToWorldMatrix.MultiplyPoint3x4(p_point);
		}

		public Vector3 InverseTransformPoint(Vector3 p_point)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(p_point);
		}

		public void LookAt(Transform p_target)
		{
			LookAt(p_target.position);
		}

		public void LookAt(Vector3 p_point, Vector3 p_worldUp)
		{
			Vector3 __direction = p_point - position;
			if (__direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(__direction, p_worldUp);
		}

		public void LookAt(Vector3 p_point)
		{
			LookAt(p_point, Vector3.up);
		}

		public void RotateAround(Vector3 p_point, Vector3 p_axis, float p_angle)
		{
			Quaternion __turn = Quaternion.AngleAxis(p_angle, p_axis);
			position = p_point + __turn * (position - p_point);
			rotation = __turn * rotation;
		}

		/// <summary>
		/// Turns the transform in place about a world axis through its position.
		/// </summary>
		public void RotateAround(Vector3 p_axis, float p_angle)
		{
			RotateAround(position, p_axis, p_angle);
		}
		#endregion

		#region Hierarchy
		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale, as in the engine.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent == value) return;
				GameObject __go = gameObject;
				bool __wasActive = __go.activeInHierarchy;
				Vector3 __position = position, __scale = lossyScale;
				Quaternion __rotation = rotation;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (m_parent != null) m_parent.m_children.Add(this);
				position = __position;
				rotation = __rotation;
				Vector3 __parentScale = m_parent == null ? Vector3.one : m_parent.lossyScale;
				m_localScale = new Vector3(Divide(__scale.x, __parentScale.x), Divide(__scale.y, __parentScale.y), Divide(__scale.z, __parentScale.z));
				if (__wasActive != __go.activeInHierarchy) Engine.OnActivationChanged(__go, !__wasActive);
			}
		}

		static float Divide(float p_value, float p_by)
		{
			return p_by == 0f ? p_value : p_value / p_by;
		}

		public Transform root
		{
			get { return m_parent == null ? this : m_parent.root; }
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int p_index)
		{
			// An out-of-range index throws the list's ArgumentOutOfRangeException here, whereas
			// Unity throws its own UnityException.
			return m_children[p_index];
		}

		/// <summary>
		/// Finds a child by name, or a descendant by a path of names separated by '/'.
		/// </summary>
		public Transform Find(string p_name)
		{
			Transform __current = this;
			foreach (string __step in p_name.Split('/'))
			{
				Transform __next = null;
				foreach (Transform __child in __current.m_children)
				{
					if (!__child.m_destroyed && __child.name == __step) { __next = __child; break; }
				}
				if (__next == null) return null;
				__current = __next;
			}
			return __current;
		}

		public Transform FindChild(string p_name)
		{
			return Find(p_name);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_children).GetEnumerator();
		}
		#endregion
	}
}
