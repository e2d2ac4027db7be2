// Stand-in for Unity's Component, Behaviour, MonoBehaviour and coroutines (Coroutine, WaitForSeconds, WaitForSecondsRealtime).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal bool dying;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		[NonSerialized] internal bool awoken, onEnabled, started;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				World.Reconcile(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal List<Coroutine> running;

		public Coroutine StartCoroutine(IEnumerator routine) => start(routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			var m = World.Find(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				World.Output("[log] Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e;
			try { e = (IEnumerator)m.Invoke(this, null); }
			catch (Exception ex) { World.Log(ex); return null; }
			return start(e, methodName);
		}

		Coroutine start(IEnumerator routine, string method)
		{
			// A null routine returns null here without any error, unlike Unity, which throws a
			// NullReferenceException.
			if (routine == null)
				return null;
			if (destroyed || !gameObject.activeInHierarchy || gameObject.scene == null)
			{
				World.Output("[log] Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine, method = method };
			(running ??= new List<Coroutine>()).Add(c);
			World.routines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName) => stop(c => c.method == methodName);
		public void StopCoroutine(Coroutine routine) => routine?.Stop();
		public void StopAllCoroutines() => stop(c => true);

		void stop(Predicate<Coroutine> match)
		{
			if (running == null)
				return;
			foreach (var c in running.ToArray())
				if (match(c))
					c.Stop();
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done, busy, nested;
		internal int kind;
		internal double until;
		internal Coroutine child;

		internal void Stop()
		{
			done = true;
			owner.running?.Remove(this);
			if (child != null && child.nested)
				child.Stop();
		}

		internal void Step()
		{
			if (busy || done)
				return;
			busy = true;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { World.Log(e); more = false; }
			busy = false;
			if (done)
				return;
			if (!more)
			{
				Stop();
				return;
			}
			child = null;
			kind = 0;
			switch (routine.Current)
			{
				case WaitForSeconds w:
					kind = 1;
					until = World.time + w.seconds;
					break;
				case WaitForSecondsRealtime w:
					kind = 2;
					until = World.unscaledTime + w.seconds;
					break;
				case Coroutine c:
					kind = 3;
					child = c;
					break;
				case IEnumerator e:
					kind = 3;
					child = owner.StartCoroutine(e);
					if (child != null)
						child.nested = true;
					break;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}
}
