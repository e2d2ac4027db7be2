// Stand-in for Unity's Object: names, null once destroyed, Instantiate (tree clone), Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		internal string m_Name;

		public string name
		{
			get => this is Component c ? c.gameObject?.m_Name : m_Name;
			set
			{
				if (this is Component c)
					c.gameObject.m_Name = value;
				else
					m_Name = value;
			}
		}

		static bool isNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => isNull(a) ? isNull(b) : !isNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !isNull(o);
		/// <summary>
		/// Equals compares references only, so a destroyed object is not Equal to null in this
		/// stub. Unity's Equals treats a destroyed object as null, the same way == does.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		protected internal virtual void OnCloned(Object source, Func<object, object> map) { }

		public static void Destroy(Object obj) => World.DestroyLater(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is null || go.scene == null)
				return;
			// Unity ignores a target that is not on a root object and logs a warning. This stub
			// instead climbs to the topmost parent and moves that whole tree.
			var root = go.transform;
			while (root.parent != null)
				root = root.parent;
			root.setScene(GameObject.DontDestroyOnLoadScene);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in World.Objects)
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is T t)
							return t;
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)clone(original, parent, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
			(T)clone(original, parent, position, rotation);

		static Object clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Func<object, object> mapper = o => o != null && map.TryGetValue(o, out var m) ? m : o;
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo is null)
			{
				Object copy;
				if (original is ScriptableObject)
				{
					copy = (Object)Activator.CreateInstance(original.GetType(), true);
					Cloner.CopyFields(original, copy, mapper);
				}
				else
				{
					copy = (Object)Cloner.Shallow(original);
					copy.id = ++nextId;
				}
				copy.m_Name = original.m_Name + "(Clone)";
				copy.OnCloned(original, mapper);
				return copy;
			}
			var pairs = new List<(Object src, Object dst)>();
			void make(GameObject g)
			{
				var ng = new GameObject(true);
				map[g] = ng;
				pairs.Add((g, ng));
				foreach (var c in g.components)
				{
					var nc = (Component)Activator.CreateInstance(c.GetType(), true);
					map[c] = nc;
					pairs.Add((c, nc));
				}
				foreach (var child in g.transform.children)
					make(child.gameObject);
			}
			make(srcGo);
			foreach (var (src, dst) in pairs)
			{
				Cloner.CopyFields(src, dst, mapper);
				dst.m_Name = src.m_Name;
			}
			var root = (GameObject)map[srcGo];
			root.m_Name += "(Clone)";
			root.transform.m_Parent = null;
			foreach (var (src, dst) in pairs)
				dst.OnCloned(src, mapper);
			root.transform.attach(parent, false);
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			root.transform.setScene(parent != null ? parent.gameObject.scene : World.NewObjectScene);
			World.Refresh(root);
			return (Object)map[original];
		}
	}

	static class Cloner
	{
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static object Shallow(object o) => memberwise.Invoke(o, null);

		static List<FieldInfo> fieldsOf(Type type)
		{
			if (fields.TryGetValue(type, out var list))
				return list;
			list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && (t.Assembly == engine ||
						!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && serializable(f.FieldType)))
						list.Add(f);
			return fields[type] = list;
		}

		static bool serializable(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return serializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			return t.Assembly != typeof(object).Assembly && (t.Assembly == engine || t.IsSerializable) && !t.IsAbstract && !t.IsInterface;
		}

		internal static void CopyFields(object src, object dst, Func<object, object> map, int depth = 0)
		{
			foreach (var f in fieldsOf(src.GetType()))
				f.SetValue(dst, copy(f.GetValue(src), map, depth));
		}

		static object copy(object v, Func<object, object> map, int depth)
		{
			switch (v)
			{
				// A null field stays null in the clone. Unity's serializer has no null for plain
				// serializable classes, so there the clone gets a fresh instance of such a field.
				case null:
					return null;
				case Object o:
					return map(o);
				case string _:
				case Delegate _:
					return v;
				case Array a:
					var na = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType)
						for (int i = 0; i < na.Length; i++)
							na.SetValue(copy(a.GetValue(i), map, depth), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l)
						nl.Add(copy(e, map, depth));
					return nl;
			}
			var t = v.GetType();
			if (t.IsValueType || depth > 8 || t.Assembly == typeof(object).Assembly || !t.IsSerializable && t.Assembly != engine)
				return v;
			var n = Shallow(v);
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
