// Stand-in for Unity's Animator: nothing is animated.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
	}
}
