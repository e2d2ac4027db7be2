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
			if (!Run(line))
				return;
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
				var name = words.Length > 1 ? words[1] : "";
				var input = TextScreen.Visible().LastOrDefault(g => TextScreen.Name(g) == name && g.GetComponent<InputField>() != null);
				if (input == null)
					Console.WriteLine("no input field " + name);
				else
					input.GetComponent<InputField>().text = words.Length > 2 ? rest.Substring(name.Length).Trim() : "";
				break;
			case "tap":
				LeanTouch.SimulateTap(TextScreen.CellToScreen(int.Parse(words[1]), int.Parse(words[2])));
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
