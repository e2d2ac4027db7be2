// Stand-in for Unity's UI (Text, Image, Button, InputField, CanvasGroup, layout groups) and UnityEvent.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase<TCall> where TCall : System.Delegate
	{
		protected List<TCall> calls = new List<TCall>();

		// Stand-in only: the engine calls it on a cloned component; listeners aimed at objects of the cloned tree follow the clones.
		public void CopyForClone(System.Func<object, object> map)
		{
			var copy = new List<TCall>();
			foreach (var c in calls)
			{
				var t = c.Target is Object ? map(c.Target) : c.Target;
				copy.Add(t == c.Target ? c : (TCall)System.Delegate.CreateDelegate(typeof(TCall), t, c.Method));
			}
			calls = copy;
		}
	}

	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		// Stand-in only: whether a tap reaches it (enabled, active and interactable).
		public bool IsInteractable() => enabled && gameObject.activeInHierarchy && interactable;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();

		protected internal override void OnCloned(Object source, System.Func<object, object> map) => onClick.CopyForClone(map);

		// Stand-in only: a tap on the button; it goes nowhere while the button is off or not interactable.
		public bool Click()
		{
			if (!IsInteractable())
				return false;
			onClick.Invoke();
			return true;
		}
	}

	public class InputField : Selectable
	{
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();

		protected internal override void OnCloned(Object source, System.Func<object, object> map) => onValueChanged.CopyForClone(map);
		string current = "";

		public string text
		{
			get => current;
			set
			{
				if ((value ??= "") == current)
					return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class HorizontalLayoutGroup : MonoBehaviour { }
}
