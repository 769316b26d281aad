/*
 * Turns one text command into engine actions. The first word picks a case and the later words are
 * its arguments, and each case that changes the game steps the engine in frames of Frame seconds.
 * Named objects are looked up among active objects through Find, which prints a miss and returns
 * null so the case does nothing. Show builds a plain-text snapshot of active screens and popups,
 * visible counters and texts, model totals, player and world values, and missions in progress.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands: time, taps, pointer, keys, messages and what a player would see.
/// </summary>
public static class Host
{
	public const float Frame = 1 / 30f;

	/// <summary>Runs one command line; false on quit.</summary>
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				// Seconds become whole frames by rounding: "wait 0.5" gives 0.5 / (1/30) = 15
				// steps, while "wait 0.01" gives 0.3, rounded to 0. A negative count runs no step
				// at all.
				int frames = (int)Math.Round(Number(words[1]) / Frame);
				for (int i = 0; i <= frames - 1 && !Application.isQuitting; i++)
					EngineDriver.Step(Frame);
				// A zero-frame wait still steps once with zero time; Program sends "wait 0" this
				// way right after loading the scene.
				if (frames == 0)
					EngineDriver.Step(0);
				break;
			case "tap":
				if (Find(words[1]) is GameObject tapped)
					EngineDriver.Tap(tapped);
				break;
			case "hover":
				if (Find(words[1]) is GameObject hovered)
					EngineDriver.Hover(hovered);
				break;
			case "press":
				// The number is a world x on the line y = -3, where Scene puts the player,
				// converted to a screen point through the main camera.
				Input.SetPointer(Camera.main.WorldToScreenPoint(new Vector3(Number(words[1]), -3, 0)));
				Input.SetButton(true);
				EngineDriver.Step(Frame);
				break;
			case "release":
				Input.SetButton(false);
				EngineDriver.Step(Frame);
				break;
			case "key":
				Input.PressKey(KeyCode.Escape);
				EngineDriver.Step(Frame);
				break;
			case "send":
				if (Find(words[1]) is GameObject target)
				{
					// With three words the message has no argument. A fourth word goes as a float
					// when it parses in invariant culture, otherwise as the raw string, and any
					// later words are ignored.
					if (words.Length < 4)
						target.SendMessage(words[2]);
					else if (float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
						target.SendMessage(words[2], number);
					else
						target.SendMessage(words[2], words[3]);
				}
				break;
			case "show":
				Console.Write(Show());
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string name)
	{
		GameObject go = EngineDriver.FindActive(name);
		if (go == null)
			Console.WriteLine("no active object named " + name);
		return go;
	}

	static string Visible<T>(Func<T, string> value) where T : Component
	{
		return string.Join(", ", EngineDriver.Objects.Where(go => go.activeInHierarchy)
			.Select(go => go.GetComponent<T>()).Where(c => c != null && value(c) != "")
			.Select(c => c.name + "=" + value(c)));
	}

	/// <summary>What a player would see.</summary>
	public static string Show()
	{
		UIController ui = UIController.instance;
		GameController game = GameController.instance;
		Model model = Model.instance;
		// Screens and popups count by their own active flag, not the hierarchy's. Metres are
		// distance times two, rounded, so a distance of 12.3 shows as 25.
		string text = "screen: " + string.Join(", ", ui.allScreens.Where(s => s.gameObject.activeSelf).Select(s => s.screenType)) + "\n"
			+ "popups: " + string.Join(", ", ui.allPopups.Where(p => p.gameObject.activeSelf).Select(p => p.popupType)) + "\n"
			+ "counters: " + Visible<Numbers>(n => n.digits ?? "") + "\n"
			+ "texts: " + Visible<Text>(t => t.text == null ? "" : "\"" + t.text.Replace("\n", " ") + "\"") + "\n"
			+ string.Format(CultureInfo.InvariantCulture, "coins: {0} lives: {1} best: {2} timeScale: {3}\n",
				model.CoinsAmount, model.LifesAmount, model.BestMeters, Time.timeScale)
			+ string.Format(CultureInfo.InvariantCulture, "player x: {0:0.00} distance: {1:0.0} speed: {2:0.00} metres: {3}\n",
				game.player.transform.position.x, game.world.distance, game.world.speed, Mathf.RoundToInt(game.world.distance * 2));
		foreach (MissionGO mission in MissionsController.instance.missionsInProgress.Where(m => m != null))
			text += string.Format(CultureInfo.InvariantCulture, "mission {0}: {1} {2:0.00}\n", mission.missionPrefs.type,
				string.Format(mission.missionPrefs.en_text, mission.missionPrefs._params.amountInt), mission.result);
		return text;
	}
}
