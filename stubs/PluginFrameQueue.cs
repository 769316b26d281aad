// Helper of the plug-in stand-ins (GoogleBilling.cs, AdMob.cs); no real plug-in has it. The real Android
// plug-ins answer later, never inside the call, so the stand-ins queue their answers here and they run on a
// following frame (no network, no real service). It lives on a hidden GameObject "PluginStandIns", made on
// first use and made again after the engine unloads the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginFrameQueue : MonoBehaviour
{
	static PluginFrameQueue current;

	readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

	/// <summary>Runs action in the Update of a frame after the present one.</summary>
	public static void Later(Action action)
	{
		if (current == null)
		{
			GameObject go = new GameObject("PluginStandIns");
			DontDestroyOnLoad(go);
			current = go.AddComponent<PluginFrameQueue>();
		}
		current.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	void Update()
	{
		List<Action> due = new List<Action>();
		for (int i = 0; i < pending.Count; i++)
		{
			if (pending[i].Key < Time.frameCount)
			{
				due.Add(pending[i].Value);
				pending.RemoveAt(i--);
			}
		}
		foreach (Action a in due)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}
