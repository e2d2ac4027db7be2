// Stand-in for Unity's Transform and RectTransform: a parent/child tree with local position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.transformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent == null ? value : m_Parent.inverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			set => m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// This stub multiplies the scales component by component and ignores parent rotation.
		/// Unity's lossyScale also folds in the skew of a rotated, scaled parent, so the two can
		/// differ.
		/// </summary>
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;
		public void Translate(Vector3 translation) => position += rotation * translation;

		Vector3 transformPoint(Vector3 p)
		{
			var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? v : m_Parent.transformPoint(v);
		}

		Vector3 inverseTransformPoint(Vector3 w)
		{
			var v = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? w : m_Parent.inverseTransformPoint(w)) - m_LocalPosition);
			return divide(v, m_LocalScale);
		}

		static Vector3 divide(Vector3 v, Vector3 s) =>
			new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

		public Transform parent { get => m_Parent; set => SetParent(value); }

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent))
				return;
			for (var t = parent; t != null; t = t.m_Parent)
				if (t == this)
					return;
			attach(parent, worldPositionStays);
			if (parent != null)
				setScene(parent.gameObject.scene);
			World.Refresh(gameObject);
		}

		internal void attach(Transform parent, bool worldPositionStays)
		{
			Vector3 p = position, s = lossyScale;
			var r = rotation;
			m_Parent?.children.Remove(this);
			m_Parent = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				m_LocalScale = parent == null ? s : divide(s, parent.lossyScale);
			}
		}

		internal void setScene(string scene)
		{
			var go = gameObject;
			if (go.scene == null && scene != null)
				World.all.Add(go);
			else if (go.scene != null && scene == null)
				World.all.Remove(go);
			go.scene = scene;
			foreach (var c in children)
				c.setScene(scene);
		}

		internal RectTransform toRect()
		{
			var r = new RectTransform
			{
				gameObject = gameObject, m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation,
				m_LocalScale = m_LocalScale, m_Parent = m_Parent, children = children
			};
			if (m_Parent != null)
				m_Parent.children[m_Parent.children.IndexOf(this)] = r;
			foreach (var c in children)
				c.m_Parent = r;
			gameObject.components[0] = r;
			gameObject.m_Transform = r;
			destroyed = true;
			return r;
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place in this stub. In Unity, SetSiblingIndex also
			// reorders root objects within their scene.
			if (m_Parent == null)
				return;
			var list = m_Parent.children;
			list.Remove(this);
			list.Insert(index < 0 ? 0 : index > list.Count ? list.Count : index, this);
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// The pivot is always the centre here. In Unity, rect is offset by the RectTransform's
		/// pivot.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}
}
