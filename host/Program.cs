using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the game's scripts. It loads the Loading scene, whose
/// script loads Main, then reads the player's typed commands, one a line, running a frame after
/// each (see README.md).
/// </summary>
public class Program
{
	readonly TextWriter output;
	public bool Ended { get; private set; }

	public Program(TextWriter output)
	{
		this.output = output;
	}

	public static int Main()
	{
		Program program = new Program(Console.Out);
		program.Start();
		string line;
		while (!program.Ended && (line = Console.ReadLine()) != null)
			program.Run(line);
		if (!program.Ended)
			program.Run("quit");
		return 0;
	}

	/// <summary>Starts the game afresh, as a new process would: the game's static state is cleared.</summary>
	public void Start()
	{
		foreach (Type type in typeof(MainController).Assembly.GetTypes())
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsLiteral && !f.IsInitOnly && !type.ContainsGenericParameters)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
		}
		Engine.Reset();
		MainScene.Register();
		Engine.LoadScene("Loading");
		// The Loading scene's first frame loads Main; Main's first frame starts its scripts.
		Engine.Frame();
		Engine.Frame();
	}

	public void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words[0])
		{
			case "send":
				Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
				break;
			case "select":
				GameObject radio = GameObject.Find(words[1]);
				if (radio != null && radio.GetComponent<UIRadioBtn>() != null)
					radio.GetComponent<UIRadioBtn>().Value = true;
				else
					output.WriteLine("No radio button " + words[1]);
				break;
			case "wait":
				int frames = (int)Math.Round(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) / Time.deltaTime);
				for (int i = 1; i < frames && !Engine.quitRequested; i++)
					Engine.Frame();
				break;
			case "key":
				Input.HoldKey(KeyCode.Escape);
				break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				Input.SetTouches();
				break;
			case "touch":
				Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
				Input.SetTouches(new Vector2(float.Parse(words[1]), float.Parse(words[2])), new Vector2(float.Parse(words[3]), float.Parse(words[4])));
				break;
			case "activate":
				foreach (GameObject go in Engine.Objects)
				{
					if (go.name == words[1] && go.transform.parent == null)
					{
						// Opened as the menu's buttons open a page: the page shown, the menu hidden.
						GameUtil.GetInstance().GoToPage(go);
						GameObject menu = GameObject.Find("GUIStartMenu");
						if (menu != null && menu != go)
							menu.SetActiveRecursively(false);
					}
				}
				break;
			case "pause":
				Engine.Pause(true);
				break;
			case "resume":
				Engine.Pause(false);
				break;
			case "show":
				Show();
				return;
			case "match":
				GameCenterMultiplayerBinding.AnswerMatchFound(words[1], words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : words[1]);
				break;
			case "cancel":
				GameCenterMultiplayerBinding.AnswerMatchmakerCancelled();
				break;
			case "drop":
				GameCenterMultiplayerBinding.AnswerOpponentLeft();
				break;
			case "lost":
				GameCenterMultiplayerBinding.AnswerConnectionLost();
				break;
			case "quit":
				Engine.quitRequested = true;
				break;
			default:
				output.WriteLine("Unknown command: " + words[0]);
				return;
		}
		if (!Engine.quitRequested)
			Engine.Frame();
		if (Engine.quitRequested)
		{
			Engine.Quit();
			Ended = true;
		}
	}

	/// <summary>A tap on a button: the method is called on the components of the active object.</summary>
	void Send(string name, string method, string text)
	{
		GameObject go = GameObject.Find(name);
		bool called = false;
		if (go != null)
		{
			foreach (Component c in go.GetComponents<Component>())
				called |= text == null ? Engine.Call(c, method) : Engine.Call(c, method, text);
		}
		if (!called)
			output.WriteLine("No active " + name + " with " + method);
	}

	void Show()
	{
		foreach (GameObject go in Engine.Objects)
		{
			if (go.transform.parent != null || !go.active)
				continue;
			output.WriteLine(go.name);
			ShowTexts(go.transform);
		}
	}

	/// <summary>The texts and game pictures shown beneath: on active objects whose parents are all active.</summary>
	void ShowTexts(Transform t)
	{
		SpriteText text = t.GetComponent<SpriteText>();
		if (text != null && !text.IsHidden() && text.Text.Length > 0)
			output.WriteLine("  " + text.name + " = " + text.Text.Replace("\n", "\\n"));
		SimpleSprite picture = t.GetComponent<SimpleSprite>();
		Texture shown = picture == null ? null : picture.renderer.material.mainTexture;
		if (shown != null && shown.name.StartsWith("_images/"))
			output.WriteLine("  " + picture.name + " shows " + shown.name);
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.active)
				ShowTexts(t.GetChild(i));
		}
	}
}
