// Stand-in for Unity's GameObject: components, active flags, scene membership.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";
		[NonSerialized] internal string scene;
		[NonSerialized] internal bool dying;
		internal List<Component> components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_Active = true;

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.gameObject = this;
			components.Add(m_Transform);
			m_Transform.setScene(World.NewObjectScene);
		}

		internal GameObject(bool clone) { }

		public Transform transform => m_Transform;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => !destroyed && m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_Active == value)
				return;
			m_Active = value;
			World.Refresh(this);
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t)
					return t;
			return default;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default;
			var t = GetComponent<T>();
			foreach (var child in m_Transform.children)
				if (t == null)
					t = child.gameObject.GetComponentInChildren<T>();
			return t;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return type == typeof(RectTransform) && !(m_Transform is RectTransform) ? m_Transform.toRect() : m_Transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b)
				World.Reconcile(b);
			return c;
		}
	}
}
