// Stand-in for Unity's Time: the clock of the frame loop (World.Frame advances it by a fixed step).
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get => World.timeScale; set => World.timeScale = value < 0 ? 0 : value; }
		public static float deltaTime => World.FrameTime * World.timeScale;
		public static float unscaledDeltaTime => World.FrameTime;
	}
}
