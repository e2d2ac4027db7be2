// Stand-in for Unity's SceneManager: scenes are built by the builders the host registers with World.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => World.LoadScene(sceneName);
		public static Scene GetActiveScene() => new Scene { name = World.ActiveScene };
	}
}
