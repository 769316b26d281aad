// Stand-in for the Google Analytics plug-in (Analytics.gua.sendEventHit). It is not the plug-in: no network,
// no real service. Each event hit is recorded in Analytics.gua.hits and printed through Debug.Log.
using System.Collections.Generic;
using UnityEngine;

public static class Analytics
{
	public static readonly Tracker gua = new Tracker();

	/// <summary>Forgets the recorded hits (for a fresh scene).</summary>
	public static void Reset()
	{
		gua.hits.Clear();
	}

	public class Hit
	{
		public string category, action, label;
		public long value;

		public override string ToString()
		{
			return category + " / " + action + " / " + (label ?? "(no label)") + " / " + value;
		}
	}

	public class Tracker
	{
		/// <summary>Every hit sent so far, oldest first.</summary>
		public readonly List<Hit> hits = new List<Hit>();

		public void sendEventHit(string category, string action, string label, long value)
		{
			Hit hit = new Hit { category = category, action = action, label = label, value = value };
			hits.Add(hit);
			Debug.Log("Analytics: " + hit);
		}
	}
}
