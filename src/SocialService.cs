/*
 * A scene singleton for the Google Play Games and Facebook SDKs. Start installs the GPG social
 * platform and signs the local user in, and leaderboard calls go through NerdGPG. LoginAndFeed
 * initializes Facebook if needed, logs in and posts a score story through Feed. appRequestCallback
 * grants a one-time coin reward, recorded in PlayerPrefs, and hides the award label.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using Facebook;

public class SocialService : MonoBehaviour {
	public static SocialService instance;

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

	void Start () {
		Debug.Log ("Authenticate GPS");
		Social.Active = new GPGSocial();
		Social.localUser.Authenticate(OnAuthCB);
		
		// The award label stays hidden on later runs once the reward key has been saved.
		if(PlayerPrefs.HasKey("postAndGetMoney"))
		{
			fb_award_text.SetActive(false);
		}
	}
	
	void OnAuthCB(bool result)
	{
		Debug.Log("GPGUI: Got Login Response: " + result);
	}
	
	public void ShowLiderBoard()
	{
		NerdGPG.Instance().showLeaderBoards("YOUR_LEADERBOARD_ID");
	}
	
	public void PostScore(long score)
	{
		// The score is submitted only when the player is signed in, and is otherwise dropped.
		if(NerdGPG.Instance().isSignedIn())
			NerdGPG.Instance().submitScore("YOUR_LEADERBOARD_ID", score, null);
	}
	
	public void OnSubmitScore(bool result)
	{
		Debug.Log("GPGUI: OnSubmitScore: " + result);
	}
	
	/////////////////////////////////Facebook 
	
	public GameObject fb_award_text;
	public UnityEngine.UI.Text fb_award_update_text;
	
	 public UnityEngine.UI.Text debugTextTF;
	
	void OnInited()
    {
        // Requests email and publish permissions only when not logged in; an existing session goes
        // straight to posting.
        if (!FB.IsLoggedIn)
		{
			Debug.Log("Already logged inited");
            FB.Login("email,publish_actions", OnLoggedIn);
		}

            else
                OnLoggedIn(null);
    }

    /// <summary>
    /// Logins the and feed.
    /// </summary>
    void LoginAndFeed()
    {
        // Initialization is asynchronous, so OnInited runs as its callback; when already
        // initialized it runs directly.
        if (!FB.IsInitialized)
            FB.Init(OnInited, OnNotLegged, null);

        else
            OnInited();
    }

    /// <summary>
    /// Ons the logged in.
    /// </summary>
    /// <param name="result">Result.</param>
    void OnLoggedIn(FBResult result)
    {
        Feed();
    }

    /// <summary>
    /// Ons the hide unity.
    /// </summary>
    /// <param name="isGameShown">If set to <c>true</c> is game shown.</param>
    void OnNotLegged(bool isGameShown)
    {
        Debug.Log("NotLegged");
    }

    /// <summary>
    /// Feed this instance.
    /// </summary>
    public void Feed()
    {
		// Only a Russian system language gets the Russian text.
		bool isRu = Application.systemLanguage == SystemLanguage.Russian;
		
		string description = (isRu ? "ЗАГРУЗИТЕ С GOOGLE PLAY" : "DOWNLOAD FROM GOOGLE PLAY");
		
        // The story quotes the world distance times two, rounded; for example, a distance of 12.3
        // gives 25, in Russian or English depending on the system language.
        FB.Feed(string.Empty, 
				"https://play.google.com/store/apps/details?id=com.example.app",
					(isRu ? "Я только что замочил " + Mathf.RoundToInt(GameController.instance.world.distance*2f).ToString()+ " зомби! Кто больше?"
					: "I just smashed " + Mathf.RoundToInt(GameController.instance.world.distance*2f).ToString()+ " zombies! Can you beat it?"),
				description,
				"Tsunami Girl Smash Zombie",
				"http://games.example/zombi_180_JPG.jpg", 
				string.Empty,
				"share",
				"https://play.google.com/store/apps/details?id=com.example.app",
				string.Empty,
				null, appRequestCallback); 

    }
	
	void appRequestCallback(FBResult result) {
		Debug.Log("appRequestCallback");
		
		if(result != null)
		{
			debugTextTF.text = result.Text;
			
			// The post counts only when the reply text contains "id" and not "cancelled".
			bool isPostScore = result.Text.Contains("cancelled") == false && result.Text.Contains("id");
			
			// The reward is paid once per device: the PlayerPrefs key blocks repeats and 20 coins
			// are added.
			if(isPostScore && PlayerPrefs.HasKey("postAndGetMoney") == false)
			{
				PlayerPrefs.SetInt("postAndGetMoney", 1);
				
				fb_award_text.SetActive(false);
				
				SoundsController.instance.bigMoney.Play();
				
				UIController.instance.AddToTotalCoinsAmount(20);
				
				fb_award_update_text.text = Model.instance.CoinsAmount.ToString();
			}
		}
    }
}
