using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the scene of example/Scene.cs on a fresh PlayerPrefs file and drives it as the host does.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
		Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", null);
		PlayerPrefs.Reload();
		UnityEngine.Random.seed = 7;
		Debug.Listener = (message, type) => log.Add(message);
	}

	public void Dispose()
	{
		EngineDriver.Unload();
		File.Delete(prefsFile);
	}

	/// <summary>Starts (or restarts) the game; the tutorial counts as done unless asked for.</summary>
	protected static void Launch(bool tutorialDone = true, params (string key, int value)[] prefs)
	{
		if (tutorialDone)
			PlayerPrefs.SetInt("isTutorialComplete", 1);
		foreach (var (key, value) in prefs)
			PlayerPrefs.SetInt(key, value);
		Scene.Load();
		parts = Model.locations.SelectMany(l => l.parts).ToArray();
		Run("wait 0.1");
	}

	static BgBlock[] parts;

	/// <summary>Host commands, separated by ';'.</summary>
	protected static void Run(string commands)
	{
		foreach (string line in commands.Split(';'))
			Host.Run(line);
	}

	protected static bool Active(string name)
	{
		return EngineDriver.FindActive(name) != null;
	}

	protected static T Get<T>(string name) where T : Component
	{
		return EngineDriver.Objects.First(go => go.name == name).GetComponent<T>();
	}

	protected static string Digits(string name)
	{
		return Get<Numbers>(name).digits;
	}

	protected static GameController Game => GameController.instance;
	protected static Model Model => Model.instance;
	protected static int Coins => Model.instance.CoinsAmount;

	/// <summary>Every road part becomes the start part without its candies, so only what a test puts there is met.</summary>
	protected static void CalmRoad()
	{
		BgBlock calm = Model.locations[0].parts[0];
		foreach (Bonus bonus in calm.bonusesOnMap)
			UnityEngine.Object.DestroyImmediate(bonus.gameObject);
		calm.bonusesOnMap.Clear();
		foreach (WorldLocation location in Model.locations)
			location.parts = new[] { calm };
	}

	/// <summary>A copy of a road item (as the parts hold it) on the newest block, dy above the player.</summary>
	protected static GameObject Spawn(string kind, float dy = 0, float dx = 0)
	{
		GameObject prefab = parts.Select(p => p.transform.Find(kind)).First(t => t != null).gameObject;
		Vector3 at = Game.player.transform.position + new Vector3(dx, dy, 0);
		GameObject item = (GameObject)UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity);
		BgBlock block = Game.world.lastAddedBlock;
		item.transform.parent = block.transform;
		if (item.GetComponent<Bonus>() != null)
			block.bonusesOnMap.Add(item.GetComponent<Bonus>());
		return item;
	}

	/// <summary>Plays from the menu into a running game on a calm road.</summary>
	protected static void StartRun()
	{
		CalmRoad();
		Run("tap Play");
	}
}
