// Stand-in for the renderer: the screen as plain text (scene, open dialogs, texts, buttons, the play field as a grid).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class TextScreen
	{
		// Field objects are told apart by their placeholder names: kind, then an optional number (Ghost1, Bonus7).
		static readonly Regex kinds = new Regex(@"^(Point|Bonus|Crystal|Life|Arrow|Pathman|Ghost)(\d*)$");
		static readonly string order = "Point Bonus Crystal Life Arrow Pathman Ghost";

		public static string Name(GameObject go) => go.name.Replace("(Clone)", "");

		public static List<GameObject> Visible() => World.Objects.Where(g => g.activeInHierarchy).ToList();

		/// <summary>
		/// Nothing is drawn, unlike a Unity renderer: the active scene, the open dialogs, one line
		/// per button or text and the play field grid are written as text, and equal lines that
		/// follow each other are merged with a count, so three equal lines print once ending in
		/// (x3).
		/// </summary>
		public static string Render()
		{
			var sb = new StringBuilder();
			var objects = Visible();
			sb.AppendLine($"== scene {World.ActiveScene} ==");
			sb.AppendLine("open dialogs: " + string.Join(", ", objects.Where(g => g.components.Any(isDialog)).Select(Name)));
			var lines = new List<string>();
			var done = new HashSet<GameObject>();
			foreach (var g in objects.Where(done.Add))
			{
				var b = g.GetComponent<Button>();
				if (b != null)
				{
					var parts = new List<string> { b.IsInteractable() && canvasAlpha(g) >= 1 ? $"[{Name(g)}]" : $"({Name(g)})" };
					var image = g.GetComponent<Image>();
					if (image != null && image.sprite != null)
						parts.Add("{" + image.sprite.name + "}");
					foreach (var child in objects.Where(o => o != g && under(o, g) && done.Add(o)))
						parts.Add(describe(child, true));
					lines.Add(string.Join(" ", parts.Where(p => p != null)));
				}
				else if (describe(g, false) is string line)
					lines.Add(line);
			}
			for (int i = 0, n; i < lines.Count; i += n)
			{
				for (n = 1; i + n < lines.Count && lines[i + n] == lines[i]; n++) { }
				sb.AppendLine(n > 1 ? $"{lines[i]} (x{n})" : lines[i]);
			}
			field(sb, objects);
			return sb.ToString();
		}

		static bool isDialog(Component c)
		{
			for (var t = c.GetType(); t != null; t = t.BaseType)
				if (t.Name == "Dialog")
					return true;
			return false;
		}

		static bool under(GameObject o, GameObject root)
		{
			for (var t = o.transform; t != null; t = t.parent)
				if (t == root.transform)
					return true;
			return false;
		}

		static float canvasAlpha(GameObject g)
		{
			float a = 1;
			for (var t = g.transform; t != null; t = t.parent)
				if (t.GetComponent<CanvasGroup>() is CanvasGroup c && c.enabled)
					a *= c.alpha;
			return a;
		}

		static string describe(GameObject g, bool label)
		{
			string name = Name(g);
			if (g.GetComponent<Text>() is Text t && t.enabled && t.text.Length > 0)
			{
				var color = t.color.r * t.color.g * t.color.b >= 1 ? "" : $" <#{(int)(t.color.r * 255):X2}{(int)(t.color.g * 255):X2}{(int)(t.color.b * 255):X2}>";
				var value = t.text.Replace("\n", " / ") + color;
				return label && name == "Label" ? value : $"{name}: {value}";
			}
			if (g.GetComponent<InputField>() is InputField input)
				return $"{name}: <{input.text}>";
			if (g.GetComponent<Image>() is Image image && image.sprite != null)
				return $"{name}: {{{image.sprite.name}}}";
			return null;
		}

		static Tilemap roadMap(List<GameObject> objects, out List<Tilemap> maps)
		{
			maps = objects.Select(g => g.GetComponent<Tilemap>()).Where(m => m != null).ToList();
			return maps.FirstOrDefault(m => m.name == "Road") ?? maps.FirstOrDefault();
		}

		static void field(StringBuilder sb, List<GameObject> objects)
		{
			var road = roadMap(objects, out var maps);
			if (road == null)
			{
				foreach (var g in objects)
					if (g.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.enabled)
						sb.AppendLine($"{Name(g)} {{{r.sprite?.name}}} at {g.transform.position}");
				return;
			}
			var walls = new HashSet<Vector3Int>();
			var cells = new List<Vector3Int>();
			foreach (var map in maps)
				foreach (var tile in map.Tiles)
				{
					var cell = road.WorldToCell(map.GetCellCenterWorld(tile.Key));
					cells.Add(cell);
					if (map != road)
						walls.Add(cell);
				}
			if (cells.Count == 0)
				return;
			int x0 = cells.Min(c => c.x), x1 = cells.Max(c => c.x), y0 = cells.Min(c => c.y), y1 = cells.Max(c => c.y);
			var grid = new Dictionary<Vector3Int, (char ch, int rank)>();
			foreach (var g in objects)
			{
				var m = kinds.Match(Name(g));
				if (!m.Success)
					continue;
				var cell = road.WorldToCell(g.transform.position);
				int rank = order.IndexOf(m.Groups[1].Value);
				if (!grid.TryGetValue(cell, out var old) || old.rank <= rank)
					grid[cell] = (glyph(g, m.Groups[1].Value, m.Groups[2].Value), rank);
			}
			if (x1 - x0 >= 10)
				sb.AppendLine("    " + string.Concat(Enumerable.Range(x0, x1 - x0 + 1).Select(x => x >= 10 || x < 0 ? (Math.Abs(x) / 10 % 10).ToString() : " ")));
			sb.AppendLine("    " + string.Concat(Enumerable.Range(x0, x1 - x0 + 1).Select(x => (Math.Abs(x) % 10).ToString())));
			for (int y = y1; y >= y0; y--)
			{
				sb.Append($"{y,3} ");
				for (int x = x0; x <= x1; x++)
				{
					var c = new Vector3Int(x, y, 0);
					sb.Append(grid.TryGetValue(c, out var o) ? o.ch : walls.Contains(c) ? '#' : ' ');
				}
				sb.AppendLine();
			}
		}

		static char glyph(GameObject g, string kind, string number)
		{
			var r = g.GetComponent<SpriteRenderer>();
			switch (kind)
			{
				case "Point": return g.transform.lossyScale.x > 1.5f ? 'o' : '.';
				case "Bonus": return '$';
				case "Crystal": return '+';
				case "Life": return 'L';
				case "Arrow": return ">^<v"[((Mathf.RoundToInt(g.transform.eulerAngles.z / 90f) % 4) + 4) % 4];
				case "Pathman": return 'P';
			}
			if (r != null && r.sprite != null && r.sprite.name == "Splash")
				return 'x';
			if (r != null && r.material != null && r.material.name == "GrayScale")
				return 'f';
			return number.Length > 0 ? number[0] : 'G';
		}

		/// <summary>
		/// Unlike Unity, where a screen point comes from a camera that renders, this works only
		/// from the visible objects: with no Tilemap the column and row serve as world coordinates,
		/// and with no Camera the world point is returned as the screen point.
		/// </summary>
		public static Vector2 CellToScreen(int col, int row)
		{
			var objects = Visible();
			var road = roadMap(objects, out _);
			Vector3 world = road != null ? road.GetCellCenterWorld(new Vector3Int(col, row, 0)) : new Vector3(col, row, 0);
			var camera = objects.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
			return camera != null ? camera.WorldToScreenPoint(world) : world;
		}
	}
}
