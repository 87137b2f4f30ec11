// The example's start and command loop: loads a scene, then reads commands, one a line, until
// "quit" or the end of input, running frames and printing log lines as they happen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// The first argument that does not start with "--" names the scene, and TitleScene is used
		// when there is none. "--items" turns items on, and the seed changes from one run to the
		// next.
		Game.Start(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "TitleScene", args.Contains("--items"), Environment.TickCount);
		Game.Run(Console.In);
	}
}

public static class Game
{
	static readonly string[] modes = { "Survive", "Defeat", "AllKill" };

	public static void Start(string scene, bool items, int seed)
	{
		// Reset comes first, so that objects, timers and input from an earlier start do not carry
		// over into the new one.
		Engine.Reset();
		UnityEngine.Random.seed = seed;
		// Both flags are set before the scene is built, because GameMain reads Scenes.items while
		// it builds.
		Scenes.items = items;
		GameManager.enableItem = items;
		Scenes.Register();
		Engine.LoadScene(scene);
		// One frame runs here, so the loaded scene's Start methods have run before the first
		// command is read.
		Engine.Frame();
	}

	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null && line.Trim() != "quit") Command(line.Trim());
	}

	public static void Command(string line)
	{
		// The line splits into at most three parts, so the last part keeps its spaces: "type 0 my
		// name" gives "type", "0" and "my name".
		var words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string arg = words.Length > 1 ? words[1] : "";
		float seconds;
		switch (words[0])
		{
		case "wait":
		case "hold":
			// An argument that does not parse gives 0 seconds, so no frames are run.
			float.TryParse(arg, out seconds);
			// Time is counted at 60 frames a second, so "wait 1.5" runs 90 frames. Hold adds a
			// fresh stationary touch at (568, 320) in every frame, because touches are cleared
			// after each frame.
			for (int i = 0; i < Math.Round(seconds * 60f); i++)
			{
				if (words[0] == "hold") Input.AddTouch(new Vector2(Screen.width / 2, Screen.height / 2), TouchPhase.Stationary);
				Engine.Frame();
			}
			return;
		case "key":
			// The key counts only for the next frame.
			Input.Press(arg);
			break;
		case "tap":
			// "tap right" touches at x = 852; any other argument touches the left side, at x =
			// 284.
			Input.AddTouch(new Vector2(arg == "right" ? Screen.width * 0.75f : Screen.width * 0.25f, Screen.height / 2), TouchPhase.Began);
			break;
		case "click":
			// In QAScene the GUI is matched by label, which is the text after "click ", spaces
			// included. Anywhere else, the first active, on-screen object with that name gets
			// OnClick.
			if (Application.loadedLevelName == "QAScene") GUI.clicked = line.Substring(6).Trim();
			else Click(Engine.SceneObjects.FirstOrDefault(o => o.name == arg && o.activeInHierarchy && OnScreen(o)), arg);
			break;
		case "level":
			int n;
			int.TryParse(words.Length > 2 ? words[2] : "", out n);
			// An unknown mode gives an index of -1, so no button matches, and the whole line is
			// reported.
			Click(LevelButtons().FirstOrDefault(b => Cell(b).Equals(Tuple.Create(Array.IndexOf(modes, arg), n))), line);
			break;
		case "type":
			// A field number that does not parse becomes 0, so the text goes to the first field.
			int.TryParse(arg, out GUI.typedField);
			GUI.typedText = words.Length > 2 ? words[2] : "";
			break;
		case "look":
			// A frame runs first, so that the view shows the effect of the earlier commands.
			Frame();
			Look();
			return;
		default:
			Engine.Out.WriteLine("unknown command: " + line);
			return;
		}
		Frame();
	}

	// After a scene load one more frame runs, so that the new scene has started.
	static void Frame()
	{
		// A load counted during the frame gets one extra frame, so the new scene's Start methods
		// run before the command returns.
		int loads = Engine.loads;
		Engine.Frame();
		if (Engine.loads != loads) Engine.Frame();
	}

	static void Click(GameObject target, string what)
	{
		// A null or destroyed target reports instead of sending anything. OnClick reaches
		// UIButtonMessage, which passes its function name on to its target.
		if (target) target.SendMessage("OnClick");
		else Engine.Out.WriteLine("nothing to click: " + what);
	}

	// The scripts hide panels by moving them away.
	public static bool OnScreen(GameObject o)
	{
		var p = o.transform.position;
		// Panels parked at ±1000 or ±2000 count as hidden, both for look and for click.
		return Math.Abs(p.x) <= 100f && Math.Abs(p.y) <= 100f;
	}

	static GameObject[] LevelButtons()
	{
		// Level buttons are the children of an object named "Panel", which LevelSelect builds.
		return Engine.SceneObjects.Where(o => o.transform.parent != null && o.transform.parent.name == "Panel").ToArray();
	}

	// Row (mode) and column (level) of a level button, from where LevelSelector placed it.
	static Tuple<int, int> Cell(GameObject b)
	{
		var p = b.transform.position;
		// Buttons sit 0.36 apart, with the first at (-0.6, -0.1); a button at (1.2, 0.62) gives
		// row round(0.72 / 0.36) = 2 and column round(1.8 / 0.36) = 5.
		return Tuple.Create((int)Math.Round((p.y + 0.1f) / 0.36f), (int)Math.Round((p.x + 0.6f) / 0.36f));
	}

	static void Look()
	{
		var o = Engine.Out;
		o.WriteLine("== " + Application.loadedLevelName + "  " + Time.time.ToString("0.00") + "s");
		var shown = Engine.SceneObjects.Where(g => g.activeInHierarchy && OnScreen(g)).ToArray();
		foreach (var g in shown)
		{
			var label = g.GetComponent<UILabel>();
			if (label) o.WriteLine("label " + g.name + ": " + label.text);
			// Level buttons are left out of this list because the grid below shows them.
			if (g.GetComponent<UIButtonMessage>() && !g.GetComponent<LevelButtonScript>()) o.WriteLine("button " + g.name);
			var gauge = g.GetComponent<UISprite>();
			if (gauge) o.WriteLine("gauge " + g.name + ": " + gauge.fillAmount.ToString("0.0"));
		}
		if (Application.loadedLevelName == "LevelSelect")
		{
			var grid = new string[3, 6];
			foreach (var b in LevelButtons())
			{
				var c = Cell(b);
				// The name prefix decides locked or cleared. Otherwise an enabled TweenAlpha means
				// "new"; locked buttons have no TweenAlpha, so they are checked first.
				grid[c.Item1, c.Item2] = b.name.StartsWith("LevelLocked") ? "locked" : b.name.StartsWith("LevelCleared") ? "cleared" : b.GetComponent<TweenAlpha>().enabled ? "new" : "open";
			}
			for (int i = 0; i < 3; i++)
				o.WriteLine(modes[i].PadRight(9) + string.Join(" ", Enumerable.Range(0, 6).Select(j => (grid[i, j] ?? "-").PadRight(8))).TrimEnd());
		}
		foreach (var line in GUI.drawn) o.WriteLine(line);
		var player = GameObject.Find("Player");
		if (!player) return;
		// hp is a private field, so it is read by reflection.
		var hp = typeof(PlayerScript).GetField("hp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player.GetComponent<PlayerScript>());
		o.WriteLine("player " + player.transform.position + " hp " + hp);
		var arrow = GameObject.Find("arrow").transform.position;
		// Cells are listed from bottom to top, and " <" marks the cell that sits where the arrow
		// is.
		foreach (var c in GameObject.FindGameObjectsWithTag("Cell").OrderBy(c => c.transform.position.y))
			o.WriteLine("cell " + c.GetComponent<CellScript>().color + " " + c.transform.position.y.ToString("0.00") + (c.transform.position == arrow ? " <" : ""));
		var emitter = EnemiEmitterScript.instance;
		// The wave is printed only while an emitter exists and has a current wave.
		if (emitter && emitter.currentWave) o.WriteLine("wave " + emitter.currentWave.name);
		foreach (var g in shown)
		{
			var enemy = g.GetComponent<EnemyScript3D>();
			if (enemy) o.WriteLine("enemy " + g.name + " " + enemy.elementColor + " " + g.transform.position);
			var shot = g.GetComponent<ShotScript_v2>();
			if (shot) o.WriteLine("shot " + shot.color + " " + g.transform.position);
			if (g.GetComponent<ItemScript>()) o.WriteLine("item " + g.transform.position);
		}
	}
}
