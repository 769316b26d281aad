// Stand-in for the AdMob Android plug-in (AdMobAndroid, AdMobAndroidManager, AdMobAdPlacement, AdMobAndroidAd).
// It is not the plug-in: no network, no real ads. A requested interstitial becomes ready on a later frame and
// raises interstitialReceivedAdEvent; showing a banner or an interstitial is printed through Debug.Log.
// AdMobAndroid.bannerVisible and AdMobAndroid.interstitialsShown are read-only state for the host and tests.
using System;
using UnityEngine;

public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public enum AdMobAndroidAd { phone320x50, tablet728x90, smartBanner }

public static class AdMobAndroid
{
	/// <summary>True while a banner is shown.</summary>
	public static bool bannerVisible { get; internal set; }
	/// <summary>Interstitials displayed so far.</summary>
	public static int interstitialsShown { get; internal set; }

	internal static bool bannerCreated, interstitialReady;

	public static void init(string publisherId)
	{
		Debug.Log("AdMob (stand-in): init");
	}

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		bannerCreated = true;
		bannerVisible = true;
		Debug.Log("AdMob: banner shown");
	}

	/// <summary>true hides the banner; false shows again a banner made before.</summary>
	public static void hideBanner(bool shouldHide)
	{
		if (shouldHide)
		{
			bannerVisible = false;
			Debug.Log("AdMob: banner hidden");
		}
		else if (bannerCreated)
		{
			bannerVisible = true;
			Debug.Log("AdMob: banner shown");
		}
	}

	/// <summary>On a later frame the interstitial is ready and interstitialReceivedAdEvent is raised.</summary>
	public static void requestInterstital(string unitId)
	{
		PluginFrameQueue.Later(() =>
		{
			interstitialReady = true;
			AdMobAndroidManager.RaiseInterstitialReceived();
		});
	}

	public static bool isInterstitalReady()
	{
		return interstitialReady;
	}

	/// <summary>Shows (prints) the ready interstitial, which is then used up; without one, nothing is shown.</summary>
	public static void displayInterstital()
	{
		if (!interstitialReady)
		{
			Debug.Log("AdMob: no interstitial ready");
			return;
		}
		interstitialReady = false;
		interstitialsShown++;
		Debug.Log("AdMob: interstitial shown");
	}
}

public static class AdMobAndroidManager
{
	public static event Action interstitialReceivedAdEvent;

	/// <summary>Clears the subscribers and the banner/interstitial state (for a fresh scene).</summary>
	public static void Reset()
	{
		interstitialReceivedAdEvent = null;
		AdMobAndroid.bannerVisible = false;
		AdMobAndroid.interstitialsShown = 0;
		AdMobAndroid.bannerCreated = false;
		AdMobAndroid.interstitialReady = false;
	}

	internal static void RaiseInterstitialReceived()
	{
		if (interstitialReceivedAdEvent != null)
			interstitialReceivedAdEvent();
	}
}
