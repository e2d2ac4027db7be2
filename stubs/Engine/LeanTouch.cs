// Stand-in for the Lean Touch input plug-in (Lean.Touch): finger events raised by the host's tap and swipe.
using System;
using UnityEngine;

namespace Lean.Touch
{
	public class LeanFinger
	{
		public Vector2 ScreenPosition;
		public bool StartedOverGui;
	}

	public static class LeanTouch
	{
		public static event Action<LeanFinger> OnFingerDown;
		public static event Action<LeanFinger> OnFingerSet;
		public static event Action<LeanFinger> OnFingerTap;

		// Stand-in only: a finger down, held and lifted at one point.
		public static void SimulateTap(Vector2 screenPosition)
		{
			var finger = new LeanFinger { ScreenPosition = screenPosition };
			raise(OnFingerDown, finger);
			raise(OnFingerSet, finger);
			raise(OnFingerTap, finger);
		}

		// Stand-in only: a finger down at from, held there, then moved to to and lifted (no tap).
		public static void SimulateSwipe(Vector2 from, Vector2 to)
		{
			var finger = new LeanFinger { ScreenPosition = from };
			raise(OnFingerDown, finger);
			raise(OnFingerSet, finger);
			finger.ScreenPosition = to;
			raise(OnFingerSet, finger);
		}

		private static void raise(Action<LeanFinger> handlers, LeanFinger finger) => handlers?.Invoke(finger);
	}
}
