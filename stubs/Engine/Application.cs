// Stand-in for Unity's Application, RuntimePlatform, SystemInfo, Debug and Screen (a desktop player, portrait screen).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static string identifier => "com.example.pathman";
		public static string version => "1.0";
		public static string productName => "Pathman";
		public static void OpenURL(string url) => World.Output("[url] " + url);

		public static string persistentDataPath
		{
			get
			{
				// Unlike Unity's platform-chosen folder, this stub uses an environment variable or
				// else a temp subfolder, and creates it.
				var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Path.GetTempPath(), "pathman-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier => "";
	}

	public static class Debug
	{
		public static void Log(object message) => World.Output("[log] " + message);
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
	}
}
