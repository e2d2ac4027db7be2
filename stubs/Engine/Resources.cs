// Stand-in for Unity's Resources and TextAsset: text files read from the Resources folder beside the assemblies.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
				return null;
			foreach (var ext in new[] { ".json", ".txt", "" })
			{
				var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
					return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			return null;
		}
	}
}
