// Stand-in for Unity's Animator: keeps the triggers it is given; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public HashSet<string> Triggers = new HashSet<string>();

		protected internal override void OnCloned(Object source, System.Func<object, object> map) => Triggers = new HashSet<string>(Triggers);

		public void SetTrigger(string name)
		{
			if (enabled && gameObject.activeInHierarchy)
				Triggers.Add(name);
		}
	}
}
