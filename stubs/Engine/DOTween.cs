// Stand-in for the DOTween tweening plug-in (DG.Tweening): tweens and sequences on the engine stand-in's clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear, OutQuad, InOutQuint }

	public enum LoopType { Restart, Yoyo }

	public abstract class Tween
	{
		internal float duration, position;
		internal int loops = 1, doneLoops;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool relative, unscaled, killed;
		internal Sequence parent;
		internal Action onComplete;

		internal bool Dead => killed || (parent != null && parent.Dead);

		internal abstract void Render(float time);

		internal virtual void Rewind() { }

		internal bool Advance(float dt)
		{
			position += dt;
			while (true)
			{
				bool back = loopType == LoopType.Yoyo && (doneLoops & 1) == 1;
				if (position < duration)
				{
					Render(back ? duration - position : position);
					return killed;
				}
				Render(back ? 0 : duration);
				if (killed || (loops >= 0 && ++doneLoops >= loops))
					return true;
				position -= duration;
				if (loopType == LoopType.Restart)
					Rewind();
				if (duration <= 0)
					return false;
			}
		}
	}

	public abstract class Tweener : Tween { }

	internal sealed class ValueTween<T> : Tweener
	{
		private readonly Func<T> getter;
		private readonly Action<T> setter;
		private readonly Func<T, T, float, T> lerp;
		private readonly Func<T, T, T> add;
		private T start, end;
		private bool captured;

		internal ValueTween(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.getter = getter;
			this.setter = setter;
			this.end = end;
			this.duration = Math.Max(0, duration);
			this.lerp = lerp;
			this.add = add;
		}

		internal override void Render(float time)
		{
			if (!captured)
			{
				captured = true;
				start = getter();
				if (relative && add != null)
					end = add(start, end);
			}
			setter(lerp(start, end, duration > 0 ? Eases.Evaluate(ease, Math.Clamp(time / duration, 0, 1)) : 1));
		}
	}

	public sealed class Sequence : Tween
	{
		private readonly List<(float at, Tween tween, Action callback)> items = new List<(float, Tween, Action)>();
		private float lastStart, last = -1;

		public Sequence Append(Tween t) => Insert(duration, t);

		public Sequence Join(Tween t) => Insert(lastStart, t);

		public Sequence Insert(float atPosition, Tween t)
		{
			t.parent = this;
			items.Add((atPosition, t, null));
			lastStart = atPosition;
			duration = Math.Max(duration, atPosition + t.duration);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(Action callback)
		{
			items.Add((duration, null, callback));
			return this;
		}

		internal override void Render(float time)
		{
			if (time >= last)
			{
				for (int i = 0; i < items.Count && !Dead; i++)
				{
					var (at, tween, callback) = items[i];
					if (callback != null)
					{
						if (last < at && at <= time)
							callback();
					}
					else if (time >= at && last < at + tween.duration)
						tween.Render(Math.Min(time - at, tween.duration));
				}
			}
			else
			{
				for (int i = items.Count - 1; i >= 0 && !Dead; i--)
				{
					var (at, tween, _) = items[i];
					if (tween != null && time < at + tween.duration && last > at)
						tween.Render(Math.Max(time - at, 0));
				}
			}
			last = time;
		}

		internal override void Rewind()
		{
			last = -1;
			foreach (var item in items)
				item.tween?.Rewind();
		}
	}

	public static class DOTween
	{
		private static List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			// Tweens advance only when World.OnFrame fires, and that handler is hooked the first
			// time DOTween is used; the real plug-in runs its own update loop.
			World.OnFrame += tick;
		}

		public static Sequence Sequence() => add(new Sequence());

		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
			add(new ValueTween<float>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b));

		public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
			add(new ValueTween<Vector3>(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b));

		public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration) =>
			add(new ValueTween<Color>(getter, setter, new Color(0, 0, 0, endValue), duration,
				(a, b, k) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * k), null));

		// Stand-in only: kills every tween (no OnComplete); World.Reset calls it.
		public static void Reset()
		{
			foreach (var t in tweens)
				t.killed = true;
			tweens = new List<Tween>();
		}

		private static T add<T>(T t) where T : Tween
		{
			tweens.Add(t);
			return t;
		}

		private static void tick()
		{
			var list = tweens;
			int count = list.Count;
			for (int i = 0; i < count; i++)
			{
				var t = list[i];
				if (t.killed || t.parent != null)
					continue;
				try
				{
					if (t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime))
					{
						bool wasKilled = t.killed;
						t.killed = true;
						if (!wasKilled)
							t.onComplete?.Invoke();
					}
				}
				catch (Exception e)
				{
					t.killed = true;
					World.Log(e);
				}
			}
			list.RemoveAll(t => t.killed || t.parent != null);
		}
	}

	internal static class Eases
	{
		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InOutQuint:
					return t < 0.5f ? 16 * t * t * t * t * t : 1 - MathF.Pow(2 - 2 * t, 5) / 2;
				default:
					return 1 - (1 - t) * (1 - t);
			}
		}
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t)
		{
			if (t != null)
				t.killed = true;
		}

		public static bool IsPlaying(this Tween t) => t != null && !t.Dead;

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			t.relative = isRelative;
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.unscaled = isIndependentUpdate;
			return t;
		}

		public static T OnComplete<T>(this T t, Action action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}
}
