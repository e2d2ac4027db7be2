// Stand-in for the I2 Localization plug-in's LocalizationManager (I2.Loc): terms read from Resources/Localization.txt.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		private static Dictionary<string, string> terms;

		public static string GetTranslation(string Term)
		{
			if (terms == null)
				terms = load();
			return Term != null && terms.TryGetValue(Term, out var text) ? text : Term;
		}

		private static Dictionary<string, string> load()
		{
			var result = new Dictionary<string, string>();
			// Terms come from key=value lines in a text file rather than I2 language sources, so
			// there is only one language.
			var path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
			if (!File.Exists(path))
				return result;
			foreach (var line in File.ReadAllLines(path))
			{
				int split = line.IndexOf('=');
				if (line.Length == 0 || line[0] == '#' || split < 0)
					continue;
				result[line.Substring(0, split).Trim()] = line.Substring(split + 1).Replace("\\n", "\n");
			}
			return result;
		}
	}
}
