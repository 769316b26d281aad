// Stand-in for the Google Play Games plug-in (NerdGPG, GPGSocial). It is not the plug-in: no network, no real
// service. Signing in always succeeds; NerdGPG.isSignedIn() is true once Social.localUser.Authenticate has run
// through a GPGSocial (and false again after NerdGPG.Reset()). Submitted scores are kept in memory per
// leaderboard; showLeaderBoards prints them, best first.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class NerdGPG
{
	static NerdGPG instance;

	bool signedIn;
	readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

	public static NerdGPG Instance()
	{
		if (instance == null)
			instance = new NerdGPG();
		return instance;
	}

	/// <summary>Signs out and forgets every score (for a fresh scene).</summary>
	public static void Reset()
	{
		instance = null;
	}

	internal void SignIn()
	{
		signedIn = true;
		Debug.Log("Play Games (stand-in): signed in");
	}

	public bool isSignedIn()
	{
		return signedIn;
	}

	/// <summary>Keeps the score for the board when signed in; the callback (may be null) gets whether it was kept.</summary>
	public void submitScore(string leaderboardId, long score, Action<bool> callback)
	{
		if (signedIn)
		{
			List<long> scores;
			if (!boards.TryGetValue(leaderboardId, out scores))
				boards[leaderboardId] = scores = new List<long>();
			scores.Add(score);
			Debug.Log("Play Games (stand-in): score " + score + " kept for " + leaderboardId);
		}
		if (callback != null)
			callback(signedIn);
	}

	/// <summary>Prints the scores kept for the board, best first.</summary>
	public void showLeaderBoards(string leaderboardId)
	{
		List<long> scores;
		boards.TryGetValue(leaderboardId, out scores);
		List<long> sorted = scores == null ? new List<long>() : new List<long>(scores);
		sorted.Sort((a, b) => b.CompareTo(a));
		List<string> parts = sorted.ConvertAll(s => s.ToString());
		Debug.Log("Play Games (stand-in): leaderboard " + leaderboardId + ": "
			+ (parts.Count == 0 ? "no scores" : string.Join(", ", parts.ToArray())));
	}
}

public class GPGSocial : ISocialPlatform
{
	readonly GPGLocalUser user = new GPGLocalUser();

	public ILocalUser localUser { get { return user; } }

	class GPGLocalUser : ILocalUser
	{
		/// <summary>Signs NerdGPG in and calls callback(true).</summary>
		public void Authenticate(Action<bool> callback)
		{
			NerdGPG.Instance().SignIn();
			if (callback != null)
				callback(true);
		}

		public bool authenticated { get { return NerdGPG.Instance().isSignedIn(); } }
	}
}
