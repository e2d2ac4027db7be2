// Stand-in only (no Unity counterpart): the player loop of the engine stand-in - scenes, frames, lifecycle, output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class World
	{
		/// <summary>
		/// The clock moves a fixed 1/30 s per frame, where Unity's frame time varies; Wait runs
		/// whole frames rounded up with a 0.001 slack, so Wait(1) gives ceil(29.999) = 30 frames
		/// and Wait(0.1) gives 3.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static readonly List<string> Lines = new List<string>();
		public static event Action OnFrame;
		public static string ActiveScene { get; private set; }

		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static string building;
		internal static double time, unscaledTime;
		internal static float timeScale = 1;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Object> doomed = new List<Object>();
		static HashSet<long> contacts = new HashSet<long>();
		static string pendingScene;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static string NewObjectScene => building ?? ActiveScene ?? "";

		public static void Output(string line)
		{
			Console.WriteLine(line);
			Lines.Add(line);
		}

		public static void Log(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			var stack = (e.StackTrace ?? "").TrimStart().Split('\n')[0].Trim();
			Output("[log] exception: " + e.Message + (stack.Length > 0 ? " " + stack : ""));
		}

		public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

		public static void Start(string scene)
		{
			if (scenes.ContainsKey(scene))
				load(scene);
			else
				Output("[log] scene " + scene + " is not registered");
		}

		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.transform.setScene(null);
			return go;
		}

		public static IEnumerable<GameObject> Objects
		{
			get
			{
				var list = new List<GameObject>();
				foreach (var go in all)
					if (go.transform.parent == null)
						collect(go, list);
				return list;
			}
		}

		static void collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (var c in go.transform.children)
				collect(c.gameObject, list);
		}

		public static void Frame()
		{
			unscaledTime += FrameTime;
			time += FrameTime * timeScale;
			var behaviours = new List<Behaviour>();
			foreach (var go in Objects)
				foreach (var c in go.components)
					if (c is Behaviour b)
						behaviours.Add(b);
			foreach (var b in behaviours)
				if (!b.started && b.awoken && b.m_Enabled && isLive(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			// Unity calls FixedUpdate on its own fixed timestep before Update, zero or several
			// times a frame; here it is called exactly once per frame, after every Update.
			foreach (var name in new[] { "Update", "FixedUpdate" })
				foreach (var b in behaviours)
					if (b.started && b.m_Enabled && isLive(b))
						Send(b, name);
			stepCoroutines();
			if (OnFrame != null)
				foreach (Action a in OnFrame.GetInvocationList())
					try { a(); } catch (Exception e) { Log(e); }
			triggers();
			destroyDue();
			if (pendingScene != null)
			{
				var s = pendingScene;
				pendingScene = null;
				load(s);
			}
		}

		public static void Wait(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static void Quit()
		{
			foreach (var go in Objects)
				foreach (var c in go.components.ToArray())
					if (c is Behaviour b && b.awoken && isLive(b))
						Send(b, "OnApplicationQuit");
			clear(go => go.scene != null);
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			clear(go => true);
			doomed.Clear();
			routines.Clear();
			contacts.Clear();
			pendingScene = building = ActiveScene = null;
			timeScale = 1;
			time = unscaledTime = 0;
			Lines.Clear();
			DG.Tweening.DOTween.Reset();
			PlayerPrefs.Load();
		}

		internal static void LoadScene(string name)
		{
			if (scenes.ContainsKey(name))
				pendingScene = name;
			else
				Output("[log] scene " + name + " is not registered");
		}

		static void load(string name)
		{
			clear(go => go.scene != GameObject.DontDestroyOnLoadScene);
			ActiveScene = building = name;
			try { scenes[name](); } catch (Exception e) { Log(e); }
			building = null;
			foreach (var go in Objects)
				if (go.transform.parent == null && go.scene == name)
					Refresh(go);
		}

		static void clear(Predicate<GameObject> match)
		{
			for (int guard = 0; guard < 10; guard++)
			{
				var roots = all.FindAll(go => go.transform.parent == null && match(go));
				if (roots.Count == 0)
					return;
				foreach (var go in roots)
					destroyNow(go);
			}
		}

		internal static bool isLive(GameObject go)
		{
			if (go.scene == null || go.scene == building)
				return false;
			for (var t = go.transform; t != null; t = t.parent)
			{
				var g = t.gameObject;
				if (!g.m_Active || g.dying || g.destroyed)
					return false;
			}
			return true;
		}

		internal static bool isLive(Component c) => !c.dying && !c.destroyed && isLive(c.gameObject);

		// Brings the lifecycle state of every behaviour under go in line with its active/enabled flags.
		internal static void Refresh(GameObject go)
		{
			if (go.scene == null || go.scene == building)
				return;
			var list = new List<GameObject>();
			collect(go, list);
			foreach (var g in list)
				foreach (var c in g.components.ToArray())
					if (c is Behaviour b)
						Reconcile(b);
		}

		internal static void Reconcile(Behaviour b)
		{
			if (b.destroyed || b.gameObject.scene == null || b.gameObject.scene == building)
				return;
			bool live = isLive(b);
			if (live && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
				live = isLive(b);
			}
			if (live && b.m_Enabled)
			{
				if (!b.onEnabled)
				{
					b.onEnabled = true;
					Send(b, "OnEnable");
				}
			}
			else if (b.onEnabled)
			{
				b.onEnabled = false;
				Send(b, "OnDisable");
			}
			if (!isLive(b) && b is MonoBehaviour m)
				m.StopAllCoroutines();
		}

		internal static MethodInfo Find(Type type, string name, Type arg = null)
		{
			if (methods.TryGetValue((type, name), out var found))
				return found;
			for (var t = type; found == null && t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ps = m.GetParameters();
					if (m.Name == name && (arg == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg)))
					{
						found = m;
						break;
					}
				}
			return methods[(type, name)] = found;
		}

		internal static void Send(Component target, string name, object arg = null)
		{
			var m = Find(target.GetType(), name, arg?.GetType());
			if (m == null)
				return;
			try
			{
				var r = m.Invoke(target, arg == null ? null : new[] { arg });
				if (r is IEnumerator e && target is MonoBehaviour mb)
					mb.StartCoroutine(e);
			}
			catch (Exception e)
			{
				Log(e);
			}
		}

		static void stepCoroutines()
		{
			foreach (var c in routines.ToArray())
			{
				if (c.done)
					continue;
				if (!isLive(c.owner.gameObject) || c.owner.destroyed)
				{
					c.Stop();
					continue;
				}
				bool ready = c.kind switch
				{
					1 => time >= c.until - 1e-4,
					2 => unscaledTime >= c.until - 1e-4,
					3 => c.child == null || c.child.done,
					_ => true,
				};
				if (ready)
					c.Step();
			}
			routines.RemoveAll(c => c.done);
		}

		/// <summary>
		/// Only enabled CircleCollider2D pairs on different objects are tested, by centre distance
		/// against the summed radii, and isTrigger is not checked. Only OnTriggerEnter2D is sent,
		/// once when a pair starts to overlap. Unity also needs a Rigidbody2D on one side and sends
		/// OnTriggerStay2D and OnTriggerExit2D, which this stub never sends.
		/// </summary>
		static void triggers()
		{
			var list = new List<(CircleCollider2D c, Vector3 p, float r)>();
			foreach (var go in Objects)
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is CircleCollider2D cc && cc.enabled && isLive(cc))
							list.Add((cc, cc.transform.position, cc.worldRadius));
			list.Sort((a, b) => (a.p.x - a.r).CompareTo(b.p.x - b.r));
			var now = new HashSet<long>();
			var began = new List<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count && list[j].p.x - list[j].r <= list[i].p.x + list[i].r; j++)
				{
					var (a, pa, ra) = list[i];
					var (b, pb, rb) = list[j];
					float dx = pa.x - pb.x, dy = pa.y - pb.y;
					if (a.gameObject == b.gameObject || dx * dx + dy * dy >= (ra + rb) * (ra + rb))
						continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now.Add(key);
					if (!contacts.Contains(key))
						began.Add((a, b));
				}
			contacts = now;
			foreach (var (a, b) in began)
			{
				touch(a, b);
				touch(b, a);
			}
		}

		static void touch(Collider2D self, Collider2D other)
		{
			if (!self.gameObject.activeInHierarchy || self.gameObject.destroyed)
				return;
			foreach (var c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed)
					Send(m, "OnTriggerEnter2D", other);
		}

		internal static void DestroyLater(Object obj)
		{
			if (!(obj is null) && !obj.destroyed && !doomed.Contains(obj))
				doomed.Add(obj);
		}

		static void destroyDue()
		{
			for (int guard = 0; guard < 100 && doomed.Count > 0; guard++)
			{
				var due = doomed.ToArray();
				doomed.Clear();
				foreach (var d in due)
					destroyNow(d);
			}
		}

		internal static void destroyNow(Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				var list = new List<GameObject>();
				collect(go, list);
				foreach (var g in list)
					g.dying = true;
				Refresh(go);
				foreach (var g in list)
					foreach (var c in g.components.ToArray())
						if (c is Behaviour b && b.awoken && g.scene != null)
							Send(b, "OnDestroy");
				go.transform.parent?.children.Remove(go.transform);
				foreach (var g in list)
				{
					g.destroyed = true;
					foreach (var c in g.components)
						c.destroyed = true;
					all.Remove(g);
				}
			}
			else if (obj is Component c)
			{
				if (c is Transform)
					return;
				c.dying = true;
				if (c is Behaviour b)
				{
					Reconcile(b);
					if (b.awoken && b.gameObject.scene != null)
						Send(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}
	}
}
