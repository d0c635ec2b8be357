// The host example: it does the engine's part of starting the game. It builds each scene's plain
// objects in code (no scene files, no art), loads scene 0 and runs frames, taking one typed command
// a line from standard input.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main ()
	{
		Register ();
		Engine.Load (0);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine ()) != null)
			Command (line);
	}

	/// <summary>What the code first shows starts hidden; what it first hides starts shown.</summary>
	public static void Register ()
	{
		Engine.Scenes [0] = ("splash", () => Build<SplashBehaviour> (0));
		Engine.Scenes [1] = ("main menu", () => {
			var menu = Build<MainMenuBehaviour> (0);
			menu.soundButton.gameObject.AddComponent<Image> ();
			Hide (menu.exitPanel, menu.loadingPanel, menu.mainCanvas);
		});
		Engine.Scenes [2] = ("level select", () => Build<LevelSelectController> (10));
		Engine.Scenes [3] = ("loading", () => Build<LoadinBehaviour> (0));
		Engine.Scenes [4] = ("gameplay", () => {
			var game = Build<GameManager> (11);
			game.touchInterpolation = 20;
			Hide (game.levelMemebers);
			Hide (game.cameraBezier);
			Hide (game.missionBriefingPanels);
			Hide (game.actionCamera, game.failPanel, game.clearPanel, game.pausePanel, game.levelClearLabel, game.levelFailLabel,
				game.TimeUpLabel, game.missedObjectgive, game.comingSoonPanel, game.mainCanvas, game.miniMap);
			for (int mission = 0; mission < 11; mission++) {
				game.initPos [mission].position = new Vector3 (mission, 0, 0);
				for (int i = 0; i < 3; i++)
					new GameObject ("melon").AddComponent<MelonBehaviour> ().transform.parent = game.levelMemebers [mission].transform;
			}
			game.sniper_Rifle.transform.parent = game.weaponManager.transform;
			new GameObject ("white_Eagle").transform.parent = game.weaponManager.transform;
			new GameObject ("Terrain").tag = "Terrain";
		});
	}

	/// <summary>Runs one command; each but wait runs one frame after it.</summary>
	public static void Command (string line)
	{
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		float number = 0;
		bool numbered = float.TryParse (words [^1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		var target = words.Length > 1 ? GameObject.Find (words [1]) : null;
		switch (words [0]) {
		case "wait" when words.Length == 2 && numbered:
			for (int frames = (int)Math.Round (number / Engine.FrameTime); frames > 0 && !Engine.QuitRequested; frames--)
				Engine.Frame ();
			return;
		case "key" when words.Length == 2 && Enum.TryParse (words [1], out KeyCode key):
			Engine.Press (key);
			break;
		case "axis" when words.Length > 2 && numbered:
			Engine.Axes [string.Join (" ", words [1..^1])] = number;
			break;
		case "send" when target != null && (words.Length == 3 || words.Length == 4 && numbered):
			target.SendMessage (words [2], words.Length == 4 ? number : null, SendMessageOptions.RequireReceiver);
			break;
		case "collide" when target != null && words.Length == 3 && GameObject.Find (words [2]) is GameObject other:
			target.SendMessage ("OnCollisionEnter", new Collision { gameObject = other }, SendMessageOptions.RequireReceiver);
			break;
		default:
			Engine.Print ($"skipped, unknown command or object: {line}");
			return;
		}
		Engine.Frame ();
	}

	/// <summary>Creates the object that carries the behaviour, named after its class, and one object
	/// for each public field, named after the field (array entries field[i], count of them).</summary>
	static T Build<T> (int count) where T : MonoBehaviour
	{
		var behaviour = new GameObject (typeof (T).Name).AddComponent<T> ();
		foreach (var field in typeof (T).GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			var type = field.FieldType.IsArray ? field.FieldType.GetElementType () : field.FieldType;
			if (field.FieldType.IsArray) {
				var entries = Array.CreateInstance (type, count);
				for (int i = 0; i < count; i++)
					entries.SetValue (Make (type, $"{field.Name}[{i}]"), i);
				field.SetValue (behaviour, entries);
			} else if (type != typeof (float))
				field.SetValue (behaviour, Make (type, field.Name));
		}
		return behaviour;
	}

	static object Make (Type type, string name)
	{
		if (type == typeof (Sprite) || type == typeof (AudioClip)) {
			var asset = (UnityEngine.Object)Activator.CreateInstance (type);
			asset.name = name;
			return asset;
		}
		var obj = new GameObject (name);
		return type == typeof (GameObject) ? obj : type == typeof (Transform) ? obj.transform : obj.AddComponent (type);
	}

	static void Hide (params GameObject[] objects)
	{
		foreach (var obj in objects)
			obj.SetActive (false);
	}
}
