// Stand-in for the Facebook SDK (namespace Facebook: FB, FBResult). It is not the SDK: no network, no real
// service, nothing is posted anywhere. Init and login always succeed at once; a feed post (after login) is
// printed through Debug.Log and answered with an FBResult whose Text is {"id":"<new post id>"}, a fresh id
// per post. FB.Reset() forgets init and login (for a fresh scene).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public class FBResult
	{
		public string Text { get; private set; }
		public string Error { get; private set; }

		public FBResult(string text, string error = null)
		{
			Text = text;
			Error = error;
		}
	}

	public static class FB
	{
		static bool initialized, loggedIn;
		static int postCount;

		public static bool IsInitialized { get { return initialized; } }
		public static bool IsLoggedIn { get { return loggedIn; } }

		/// <summary>Marks the SDK initialized and calls onInitComplete.</summary>
		public static void Init(Action onInitComplete, Action<bool> onHideUnity = null, string authResponse = null)
		{
			initialized = true;
			Debug.Log("Facebook (stand-in): init");
			if (onInitComplete != null)
				onInitComplete();
		}

		/// <summary>Logs in (after Init) and answers the callback at once.</summary>
		public static void Login(string scope, Action<FBResult> callback)
		{
			FBResult result;
			if (!initialized)
			{
				result = new FBResult("", "FB.Init has not been called");
			}
			else
			{
				loggedIn = true;
				Debug.Log("Facebook (stand-in): logged in, scope " + scope);
				result = new FBResult("{\"is_logged_in\":true}");
			}
			if (callback != null)
				callback(result);
		}

		/// <summary>Prints the post and answers {"id":"..."}; without login it answers an Error and an empty Text.</summary>
		public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
			string picture, string mediaSource, string actionName, string actionLink, string reference,
			Dictionary<string, string[]> properties, Action<FBResult> callback)
		{
			FBResult result;
			if (!loggedIn)
			{
				result = new FBResult("", "not logged in");
			}
			else
			{
				postCount++;
				string id = "100000000000001_" + postCount;
				Debug.Log("Facebook (stand-in): feed post " + id + ": \"" + linkName + "\" / " + linkCaption + " / "
					+ linkDescription + " / " + link);
				result = new FBResult("{\"id\":\"" + id + "\"}");
			}
			if (callback != null)
				callback(result);
		}

		/// <summary>Forgets init and login, as at a fresh start.</summary>
		public static void Reset()
		{
			initialized = false;
			loggedIn = false;
		}
	}
}
