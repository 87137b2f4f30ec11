// Test helper: starts the example on a scene with a fresh prefs file and a fixed seed, feeds it
// command lines and returns what it printed.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	static StringWriter output;

	public const string AllOpen = "1 0 False False\n1 1 False False\n1 2 False False\n1 3 False False\n1 4 False False\n1 5 False False\n2 0 False False\n2 5 False False\n3 0 False False\n3 5 False False\n";

	public static string Start(string scene = "TitleScene", string levels = null, bool items = false, string lang = "en_US.UTF-8", string prefs = null)
	{
		PlayerPrefs.path = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		if (levels != null) { PlayerPrefs.SetString("levels", levels); PlayerPrefs.Save(); }
		Environment.SetEnvironmentVariable("LANG", lang);
		TitleManager.gameMode = "default";
		output = new StringWriter();
		Engine.Out = output;
		Game.Start(scene, items, 7);
		return output.ToString();
	}

	public static string Do(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		Game.Run(new StringReader(string.Join("\n", commands)));
		return output.ToString().Substring(from);
	}

	public static string[] Repeat(int times, params string[] commands)
	{
		return Enumerable.Repeat(commands, times).SelectMany(c => c).ToArray();
	}

	// Plays MODE N from the title; the level must be open.
	public static string Level(string mode, int n, string levels = AllOpen, bool items = false)
	{
		Start(levels: levels, items: items);
		return Do("click StartButton", "level " + mode + " " + n, "click StartButton");
	}

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static object Private(object o, string name) { return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }
	public static float Hp(PlayerScript player) { return (float)Private(player, "hp"); }

	public static GameObject Spawn(GameObject prefab, float x, float y)
	{
		return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
	}

	// A prefab of the running level data: group g of wave w of the emitter.
	public static GameObject Group(GameObject emitter, int w, int g)
	{
		return emitter.GetComponent<EnemiEmitterScript>().waveList[w].GetComponent<WaveBehaviour>().enemyGroups[g];
	}
}
