using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as host/ does, on a prefs file of its own, and plays typed commands, keeping
/// what the game prints.
/// </summary>
public sealed class GameHarness : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	readonly Dictionary<string, string> settings;
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	public Program Program;

	public GameHarness(params string[] settings)
	{
		this.settings = new Dictionary<string, string> { { "GAME_PREFS", PrefsFile } };
		for (int i = 0; i + 1 < settings.Length; i += 2)
			this.settings[settings[i]] = settings[i + 1];
		Console.SetOut(output);
		Start();
	}

	/// <summary>Writes prefs lines before the start, as an earlier run would have left them.</summary>
	public static GameHarness WithPrefs(string[] prefsLines, params string[] settings)
	{
		GameHarness harness = new GameHarness(settings);
		File.WriteAllLines(harness.PrefsFile, prefsLines);
		harness.Start();
		return harness;
	}

	/// <summary>A new start of the app on the same prefs file.</summary>
	public void Start()
	{
		foreach (string name in new[] { "SCREEN_WIDTH", "SCREEN_HEIGHT", "SCREEN_DPI", "GAMECENTER_PLAYER_ID", "GAMECENTER_PLAYER_ALIAS", "GAMECENTER_PLAYER_PHOTO", "HTTP_PROXY" })
			Environment.SetEnvironmentVariable(name, null);
		foreach (KeyValuePair<string, string> kv in settings)
			Environment.SetEnvironmentVariable(kv.Key, kv.Value);
		output.GetStringBuilder().Clear();
		Program = new Program(output);
		Program.Start();
	}

	/// <summary>Runs the commands and gives what the game printed meanwhile.</summary>
	public string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands)
			Program.Run(command);
		return output.ToString().Substring(from);
	}

	public string Printed
	{
		get { return output.ToString(); }
	}

	/// <summary>The object of that name, active or not.</summary>
	public GameObject Find(string name)
	{
		foreach (GameObject go in Engine.Objects)
		{
			if (go.name == name)
				return go;
		}
		throw new ArgumentException("No object " + name);
	}

	public T Get<T>() where T : Component
	{
		return Find(typeof(T).Name).GetComponent<T>();
	}

	public T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name).GetValue(target);
	}

	public string Text(object target, string field)
	{
		return Field<SpriteText>(target, field).Text;
	}

	public bool Active(string name)
	{
		return Find(name).active;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(PrefsFile);
	}
}
