// The Unity player's part: registers the scenes, loads the first one, runs frames and reads typed commands from stdin.
using System;
using System.Globalization;
using System.Linq;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		World.Start(args.Length > 0 ? args[0] : "LoadingScene");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				if (!Run(line))
					return;
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException)
			{
				Console.WriteLine("bad command: " + line);
			}
		}
		World.Quit();
	}

	// One command; false after quit.
	public static bool Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		var rest = line.Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "wait":
				World.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
				return true;
			case "screen":
				Console.Write(TextScreen.Render());
				return true;
			case "quit":
				World.Quit();
				return false;
			case "click":
				Click(rest);
				break;
			case "type":
				// The longest run of words after `type` that names a visible input field; the rest is the text.
				var fields = TextScreen.Visible().Where(g => g.GetComponent<InputField>() != null).ToList();
				int n = words.Length;
				GameObject input = null;
				while (--n > 0 && (input = fields.LastOrDefault(g => TextScreen.Name(g) == string.Join(" ", words.Skip(1).Take(n)))) == null) { }
				if (input == null)
					Console.WriteLine("no input field " + rest);
				else
					input.GetComponent<InputField>().text = string.Join(" ", words.Skip(n + 1));
				break;
			case "tap":
				LeanTouch.SimulateTap(TextScreen.CellToScreen(int.Parse(words.ElementAtOrDefault(1)), int.Parse(words.ElementAtOrDefault(2))));
				break;
			case "swipe":
				var from = new Vector2(Screen.width / 2f, Screen.height / 2f);
				var to = from + 300 * (rest switch { "up" => Vector2.up, "down" => Vector2.down, "left" => Vector2.left, _ => Vector2.right });
				LeanTouch.SimulateSwipe(from, to);
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				return true;
		}
		World.Frame();
		return true;
	}

	// The visible button of that name; of several, the last in hierarchy order (the dialog drawn on top),
	// or the N-th (from 1) when the name is followed by a number: `click Level 2`.
	public static void Click(string name)
	{
		int index = 0;
		var buttons = TextScreen.Visible().Where(g => TextScreen.Name(g) == name && g.GetComponent<Button>() != null).ToList();
		var space = name.LastIndexOf(' ');
		if (buttons.Count == 0 && space > 0 && int.TryParse(name.Substring(space + 1), out index))
		{
			name = name.Substring(0, space);
			buttons = TextScreen.Visible().Where(g => TextScreen.Name(g) == name && g.GetComponent<Button>() != null).ToList();
		}
		var button = index > 0 ? buttons.ElementAtOrDefault(index - 1) : buttons.LastOrDefault();
		if (button == null)
			Console.WriteLine("no button " + name);
		else if (!button.GetComponent<Button>().Click())
			Console.WriteLine("button " + name + " is not interactable");
	}
}
