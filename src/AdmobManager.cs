/*
 * Shows a banner ad and interstitial ads through AdMobAndroid, unless the player is premium
 * (PlayerPrefs "no_ads" set to "true"). Start calls Init, which initializes the SDK, schedules the
 * banner, requests the first interstitial and picks the minimum interval between interstitials
 * from a stored launch count. ShowInterstital displays an interstitial only when the request
 * counter and the time since lastShowTime both pass, or when forced. If no ad is loaded yet, it
 * subscribes a handler that displays the ad when it arrives.
 */
using UnityEngine;

public class AdmobManager : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to wake; Awake destroys any later copy, so only the original
	/// persists across scenes.
	/// </summary>
	public static AdmobManager instance;
	private float lastShowTime = 0;
	private int requestCount = 0;
	
	public bool isPremium;

	public AdMobAdPlacement smartSizeBunnerPosition = AdMobAdPlacement.BottomCenter;
	public string smartSizeBunnerIdAndroid = "xx-xxx-xxx-000/000";
	public string fullScreenBunnerAndroid = "xx-xxx-xxx-000/000";

	public bool showSmallAdOnStart = true;
	public bool showFullScreenAdOnStart = true;

	public int showEachRequest = 1;
	public float showNotOftenMin = 1;

	int appStartAmount = 0;

	void Awake()
	{
		if(instance != null) 
		{
			Destroy(this.gameObject);
			return;
		}
		else 
		{ 
			instance = this;
		}
		DontDestroyOnLoad(gameObject);

		if (PlayerPrefs.HasKey ("no_ads") && PlayerPrefs.GetString("no_ads") == "true") 
		{
			isPremium = true;

			return;
		}
	}

	void Start () 
	{
		Init ();
	}

	public void ShowMoreGames()
	{
	}

	public void Init()
	{
        AdMobAndroid.init(smartSizeBunnerIdAndroid);
		if (showSmallAdOnStart) 
		{
			Invoke("Show", 1);
        }

		lastShowTime = Time.time;

        LoadInterstital();

        // On the very first launch only the flag is stored. On later launches, with
        // showFullScreenAdOnStart, the interstitial requested just above is displayed as soon as
        // it is received.
        if (!PlayerPrefs.HasKey("canShowAd"))
        {
            PlayerPrefs.SetString("canShowAd", "true");

        }
        else if (showFullScreenAdOnStart && PlayerPrefs.HasKey("canShowAd"))
        {
            AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
        }
        SetDelayForShowAds();
    }
	
	void SetDelayForShowAds()
	{
		// Counts launches across sessions and shortens the minimum gap as the count grows: launch
		// 1 waits 5 minutes, launch 2 waits 4, launch 3 waits 3, launch 4 waits 2, and any later
		// launch waits 1.
		PlayerPrefs.SetInt ("StartApplAmount", PlayerPrefs.GetInt ("StartApplAmount", 0) + 1);

		appStartAmount = PlayerPrefs.GetInt ("StartApplAmount");
		
		if(appStartAmount == 1)
		{
			showNotOftenMin = 5;
		}
		else if(appStartAmount == 2)
		{
			showNotOftenMin = 4;
		}
		else if(appStartAmount == 3)
		{
			showNotOftenMin = 3;
		}
		else if(appStartAmount == 4)
		{
			showNotOftenMin = 2;
		}
		else if(appStartAmount > 4)
		{
			showNotOftenMin = 1;
		}
	}
	void interstitialReceivedAdEvent()
	{
        // During gameplay the handler stays subscribed, so a later received ad can still be
        // displayed.
        if (UIController.instance.curScreen == ScreenBase.ScreenType.GAME_PLAY)
            return;

        AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;

		AdMobAndroid.displayInterstital();
		ResetTimeAntCounter();
	    
        Invoke("LoadInterstital", 2);
	}
    void CreateAndroidBunner()
	{
		if(!isPremium)
		{
			AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, smartSizeBunnerPosition);
		}
	}

	public void LoadInterstital()
	{
		if(!isPremium)
		{
			AdMobAndroid.requestInterstital(fullScreenBunnerAndroid);
		}
	}

	void ResetTimeAntCounter()
	{
		lastShowTime = Time.time;
		requestCount = 0;
	}
	public void ShowInterstital(bool showImmediately = false)
	{
		if(isPremium)
		{
			return;
		}

		if (PlayerPrefs.HasKey ("no_ads") && PlayerPrefs.GetString("no_ads") == "true") 
		{
			return;
		}
		
		requestCount++;
		// Example: with showNotOftenMin 3 and the last show at 10 seconds, a call at 200 seconds
		// passes, since 190 exceeds 180.
		bool shouldShowByTime = Time.time - lastShowTime > showNotOftenMin * 60;
		bool shouldShowByRequest = requestCount >= showEachRequest;
		
		bool isReady = false;
		isReady = AdMobAndroid.isInterstitalReady();
		
		if((shouldShowByRequest && shouldShowByTime) || showImmediately)
		{
			MonoBehaviour.print("SHOW FS");
			if(!isReady)
			{
				LoadInterstital();
				// Removing before adding keeps a single subscription when this path runs
				// repeatedly before an ad loads.
				AdMobAndroidManager.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
				AdMobAndroidManager.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
				return;
			}
			// Forced displays leave the timer and counter alone, so they do not postpone the
			// regular schedule.
			if(showImmediately == false)
			{
				ResetTimeAntCounter();
			}
			
			Invoke("LoadInterstital", 2);
			AdMobAndroid.displayInterstital();
		}
	}
	
	void ShowRequetedInterstita()
	{
		ShowInterstital(false);
	}

	public void Show()
	{
		if(isPremium)
		{
			return;
		}
		
		if (PlayerPrefs.HasKey ("no_ads") && PlayerPrefs.GetString("no_ads") == "true") 
		{
			return;
		}

		CreateAndroidBunner();
	}

	public void Hide()
	{
        AdMobAndroid.hideBanner (true);
    }
}
