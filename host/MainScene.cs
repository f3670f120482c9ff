using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Lays out the Loading and Main scenes in code, as the scenes' data would: one object a screen,
/// named after its class, the joins between screens, and a child object for each remaining
/// public field.
/// </summary>
public static class MainScene
{
	static readonly string[] screens = {
		"GUIStartMenu", "GUIGameClassic", "GUIGameClassicEnd", "GUIGamePause", "GUIGameVS", "GUIGameVSEnd",
		"GUIShop", "GUIRanking", "GUILanguage", "GUIAboutUs", "DialogDailyBonus", "DialogNews", "DialogRateNow",
		"DialogMessage", "DialogExit", "DialogNewVersionFound", "DialogExceedOnlineTimes", "GUIOnlineTypeSelection",
		"GUIOnlineWaiting", "GUIOnlineReady", "GUIOnlineGameCoop", "GUIOnlineGameCoopEnd", "GUIOnlineGameVS",
		"GUIOnlineGameVSEnd", "GUIOnlineDisconnect", "IABAndroidEventListener", "StoreKitEventListener",
		"GameCenterController"
	};

	static readonly string[] activeAtLoad = {
		"MainController", "Audio", "GUIStartMenu", "DialogNews", "IABAndroidEventListener", "StoreKitEventListener",
		"GameCenterController", "Differences"
	};

	/// <summary>Fields of type GameObject that join one screen to another: field, or Owner.field.</summary>
	static readonly Dictionary<string, string> joins = new Dictionary<string, string> {
		{ "guiGameClassic", "GUIGameClassic" }, { "guiGameVS", "GUIGameVS" }, { "guiRanking", "GUIRanking" },
		{ "guiOnlineTypeSelection", "GUIOnlineTypeSelection" }, { "guiAboutUs", "GUIAboutUs" },
		{ "guiLanguage", "GUILanguage" }, { "guiStartMenu", "GUIStartMenu" }, { "guiShop", "GUIShop" },
		{ "dialogDailyBonus", "DialogDailyBonus" }, { "dialogNewVersionFound", "DialogNewVersionFound" },
		{ "objDifferences", "Differences" }, { "objDifferencesMarkers", "Differences" },
		{ "guiGamePause", "GUIGamePause" }, { "GUIGameClassic.guiGameEnd", "GUIGameClassicEnd" },
		{ "GUIGameVS.guiGameEnd", "GUIGameVSEnd" }, { "GUIOnlineGameCoop.endGameGUI", "GUIOnlineGameCoopEnd" },
		{ "GUIOnlineGameVS.endGameGUI", "GUIOnlineGameVSEnd" }, { "coopGUI", "GUIOnlineGameCoop" },
		{ "vsGUI", "GUIOnlineGameVS" }, { "onlineWaitingGUI", "GUIOnlineWaiting" },
		{ "onlineReadyGUI", "GUIOnlineReady" }, { "onlineTypeSelectionGUI", "GUIOnlineTypeSelection" }
	};

	static Dictionary<string, GameObject> named;

	public static void Register()
	{
		Engine.RegisterScene("Loading", () => new GameObject("Loading").AddComponent<Loading>());
		Engine.RegisterScene("Main", Build);
	}

	static GameObject Make(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.active = parent == null ? Array.IndexOf(activeAtLoad, name) >= 0 : parent.gameObject.active;
		return go;
	}

	static void Build()
	{
		named = new Dictionary<string, GameObject>();
		Assembly game = typeof(MainController).Assembly;

		GameObject audio = Make("Audio", null);
		audio.AddComponent<AudioSource>();
		GameObject main = Make("MainController", null);
		main.AddComponent<AudioSource>().clip = (AudioClip)Resources.Load("_Audio/bg_menu");
		main.AddComponent<MainController>();
		named["MainController"] = main;

		foreach (string screen in screens)
		{
			GameObject go = Make(screen, null);
			go.AddComponent(game.GetType(screen));
			named[screen] = go;
		}
		// The news tab lies on the start menu, so it is shown again with every showing of the menu.
		named["DialogNews"].transform.parent = named["GUIStartMenu"].transform;
		// It rests slid down (y -640 on a phone), only its tab showing; DialogNews moves it from there.
		named["DialogNews"].transform.localPosition = new Vector3(0f, -640f, 0f);

		GameObject differences = Make("Differences", null);
		named["Differences"] = differences;
		SimpleSprite[] images = new SimpleSprite[5];
		Marker[] left = new Marker[5];
		Marker[] right = new Marker[5];
		for (int i = 0; i < 5; i++)
		{
			images[i] = Make("Difference" + i, differences.transform).AddComponent<SimpleSprite>();
			left[i] = Make("MarkerLeft" + i, differences.transform).AddComponent<Marker>();
			left[i].IsLeftSide = true;
			right[i] = Make("MarkerRight" + i, differences.transform).AddComponent<Marker>();
		}
		MainController controller = main.GetComponent<MainController>();
		controller.imgDifferences = images;
		controller.objMarkersLeft = left;
		controller.objMarkersRight = right;

		foreach (GameObject go in new List<GameObject>(Engine.Objects))
			Fill(go);
		// The VS end screen's players stand left and right, under the win and lose labels.
		GUIGameVSEnd vsEnd = named["GUIGameVSEnd"].GetComponent<GUIGameVSEnd>();
		vsEnd.player1.transform.localPosition = new Vector3(-300f, 0f, 0f);
		vsEnd.player2.transform.localPosition = new Vector3(300f, 0f, 0f);
		// The round number and the win and lose labels lie on the round board.
		foreach (GameObject go in new[] { controller.txtRoundNum.gameObject, controller.imgWinText, controller.imgLossText })
			go.transform.parent = controller.dialogRoundInfo.transform;
	}

	/// <summary>Joins the screens, then gives each remaining public field a child object named after it,
	/// arrays five.</summary>
	static void Fill(GameObject go)
	{
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c.GetType().Assembly != typeof(MainController).Assembly)
				continue;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) == null)
						f.SetValue(c, ValueFor(go, f));
				}
			}
		}
	}

	static object ValueFor(GameObject owner, FieldInfo f)
	{
		string target;
		if (f.FieldType == typeof(GameObject) && (joins.TryGetValue(owner.name + "." + f.Name, out target) || joins.TryGetValue(f.Name, out target)))
			return named[target];
		Type type = f.FieldType;
		if (type.IsArray && typeof(Component).IsAssignableFrom(type.GetElementType()))
		{
			Array array = Array.CreateInstance(type.GetElementType(), 5);
			for (int i = 0; i < 5; i++)
				array.SetValue(Child(owner, f.Name + i, type.GetElementType()), i);
			return array;
		}
		if (typeof(Component).IsAssignableFrom(type) && named.ContainsKey(type.Name))
			return named[type.Name].GetComponent(type.Name);
		if (type == typeof(GameObject))
			return Make(f.Name, owner.transform);
		if (typeof(Component).IsAssignableFrom(type))
			return Child(owner, f.Name, type);
		return null;
	}

	static Component Child(GameObject owner, string name, Type type)
	{
		GameObject child = Make(name, owner.transform);
		Component c = child.AddComponent(type);
		Fill(child);
		return c;
	}
}
