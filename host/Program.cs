// The start: does the engine's part (first scene, frames, typed input) for the game's own classes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
	const double FrameSeconds = 1.0 / 30.0;

	// Each scene name the code loads and the component that runs it (Town has none in src).
	static readonly (string scene, string root)[] scenes =
	{
		("CI", "CI"),
		("Policy", "Policy"),
		("Login", "Login"),
		("Loading", "Loading"),
		("Create Character", "CreateCharacter"),
		("Tutorial", "Tutorial"),
		("Checkpoint", "CheckPoint"),
		("Lobby", "Lobby"),
		("Dungeon", "Dungeon"),
		("Colosseum", "Colosseum"),
		("Town", null),
	};

	public static void Main(string[] args)
	{
		// Saves and settings go under the program's folder unless GAME_DATA_PATH names one.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_PATH")))
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "data"));
		RegisterScenes();

		BlockingCollection<string> commands = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				commands.Add(line);
			commands.Add(null);
		});
		reader.IsBackground = true;
		reader.Start();

		EngineLoop.LoadScene(args.Length > 0 ? args[0] : "CI");
		Stopwatch clock = Stopwatch.StartNew();
		double last = -FrameSeconds;
		double waitUntil = 0;
		while (!EngineLoop.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			if (now >= waitUntil && commands.TryTake(out string command))
			{
				if (command == null || !TryExecute(command, now, ref waitUntil))
					break;
			}
			EngineLoop.Step((float)Math.Min(now - last, 1.0 / 3.0));
			last = now;
			double sleep = now + FrameSeconds - clock.Elapsed.TotalSeconds;
			if (sleep > 0)
				Thread.Sleep(TimeSpan.FromSeconds(sleep));
		}
		EngineLoop.Quit();
	}

	// Each scene with its root component, and its Resources/Scenes prefab when there is one.
	public static void RegisterScenes()
	{
		Assembly.Load("Game");
		string resources = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
		foreach ((string scene, string root) in scenes)
		{
			// A scene prefab is the root with its inspector values, in place of the bare component.
			List<string> roots = new List<string>();
			if (File.Exists(Path.Combine(resources, "Scenes", scene + ".prefab")))
				roots.Add("prefab:Scenes/" + scene);
			else if (root != null)
				roots.Add(root);
			EngineLoop.RegisterScene(scene, roots.ToArray());
		}
	}

	static bool TryExecute(string line, double now, ref double waitUntil)
	{
		try
		{
			return Execute(line, now, ref waitUntil);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("host: " + e.Message);
			return true;
		}
	}

	// One command line; false for quit.
	static bool Execute(string line, double now, ref double waitUntil)
	{
		List<string> words = Split(line);
		if (words.Count == 0)
			return true;
		Console.WriteLine("> " + line);
		string rest = words.Count > 2 ? string.Join(" ", words.Skip(2)) : null;
		switch (words[0])
		{
			case "wait":
				waitUntil = now + double.Parse(words[1], CultureInfo.InvariantCulture);
				break;
			case "send":
				FindActive(words[1])?.SendMessage(words[2], words.Count > 3 ? string.Join(" ", words.Skip(3)) : null, SendMessageOptions.RequireReceiver);
				break;
			case "type":
				UIInput input = FindActive(words[1])?.GetComponent<UIInput>();
				if (input == null)
					Console.WriteLine("host: no UIInput on " + words[1]);
				else
					input.value = rest ?? "";
				break;
			case "key":
				EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "pause":
				EngineLoop.Pause();
				break;
			case "show":
				Console.Write(Screen());
				break;
			case "env":
				Environment.SetEnvironmentVariable(words[1], rest);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("host: unknown command " + words[0]);
				break;
		}
		return true;
	}

	// Words split at spaces; a word may be quoted ("Panel Login").
	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		int i = 0;
		while (i < line.Length)
		{
			if (line[i] == ' ')
			{
				i++;
				continue;
			}
			if (line[i] == '"')
			{
				int end = line.IndexOf('"', i + 1);
				if (end < 0)
					end = line.Length;
				words.Add(line.Substring(i + 1, end - i - 1));
				i = end + 1;
				continue;
			}
			int space = line.IndexOf(' ', i);
			if (space < 0)
				space = line.Length;
			words.Add(line.Substring(i, space - i));
			i = space;
		}
		return words;
	}

	static GameObject[] ActiveObjects()
	{
		return (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
	}

	static string Plain(string name)
	{
		return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - "(Clone)".Length) : name;
	}

	// The active object of that name (an instance "(Clone)" counts); "A/B" is the child B of the active A;
	// "A#2" is the second active A (the rows of a list share one name).
	public static GameObject FindActive(string path)
	{
		string[] parts = path.Split('/');
		string name = parts[0];
		int hash = name.LastIndexOf('#');
		int index;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
			name = name.Substring(0, hash);
		else
			index = 1;
		GameObject[] active = ActiveObjects();
		GameObject found = active.Where(g => g.name == name).Concat(active.Where(g => g.name != name && Plain(g.name) == name)).ElementAtOrDefault(index - 1);
		if (found != null && parts.Length > 1)
		{
			Transform child = found.transform.Find(string.Join("/", parts.Skip(1)));
			found = child != null && child.gameObject.activeInHierarchy ? child.gameObject : null;
		}
		if (found == null)
			Console.WriteLine("host: no active object " + path);
		return found;
	}

	static bool IsPanel(GameObject g)
	{
		return g.name.StartsWith("Panel ");
	}

	// The screen as text: each active panel, then the non-empty text of the active labels that belong to it
	// (not to a panel inside it).
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		GameObject[] active = ActiveObjects();
		foreach (GameObject panel in active.Where(IsPanel))
		{
			screen.AppendLine("[" + Plain(panel.name) + "]");
			foreach (UILabel label in panel.GetComponentsInChildren<UILabel>())
			{
				if (label.enabled && PanelOf(label.transform) == panel && !string.IsNullOrEmpty(label.text))
					screen.AppendLine(label.text.Replace("\r", "").Replace("\n", "\\n"));
			}
		}
		// The labels under no panel: the numbers floating over the fighters.
		string[] loose = active.Select(g => g.GetComponent<UILabel>())
			.Where(l => l != null && l.enabled && PanelOf(l.transform) == null && !string.IsNullOrEmpty(l.text)).Select(l => l.text).ToArray();
		if (loose.Length > 0)
			screen.AppendLine("[No panel]").AppendLine(string.Join("\n", loose));
		return screen.ToString();
	}

	static GameObject PanelOf(Transform owner)
	{
		while (owner != null && !IsPanel(owner.gameObject))
			owner = owner.parent;
		return owner != null ? owner.gameObject : null;
	}
}
