/*
 * Singleton hub for the interface. Awake restores the sound and music toggles from PlayerPrefs and
 * starts menu music. Start registers the in-app billing events and draws the coin and life
 * counters. Button handlers switch screens through ShowScreen and popups through ShowPopup or
 * ClosePopup, set Time.timeScale, and drive GameController, Model, SoundsController and the ad
 * manager. Purchase callbacks end in OnBuy, which maps product IDs to coins, lives, boosts or
 * stored flags.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so scripts that read it in their own Start find it assigned; if several
	/// instances exist, the last Awake wins.
	/// </summary>
	public static UIController instance;
	public Transform leftBorder;
	public Transform rightBorder;
	public GameController gameConroller;

	public ScreenBase[] allScreens;
	public PopupBase[] allPopups;
	/// <summary>
	/// Addressed by index: handlers use 1, 2, 3 and 5, so the inspector order decides which shop
	/// screen each one touches.
	/// </summary>
	public ScreenBase[] shopScrens;
	public GameOverPopup gameOverPopup;

	[HideInInspector]
	public ScreenBase.ScreenType curScreen;
	[HideInInspector]
	public int curlevel;

	public Numbers totalAmountTF;
	public Numbers totalLifesTF;

	public bool isMusicOn;
	public bool isSoundOn = true;

	public StartMenu startMenu;

	/// <summary>
	/// Guards the billing setup in Start for this instance only.
	/// </summary>
	private bool isInited;

	/// <summary>
	/// Rebuilt from scratch by ShowPopup and ClosePopup: true if any popup GameObject is still
	/// active after the change.
	/// </summary>
	public bool isAnyPopupOpened;

	void Awake () {
		instance = this;

		// On first run the key is seeded with the inspector default, written by bool.ToString() as
		// "True" or "False", which the comparison below depends on.
		if(!PlayerPrefs.HasKey("isMusicOn")){
			PlayerPrefs.SetString("isMusicOn", isMusicOn.ToString());
		}
		isMusicOn = PlayerPrefs.GetString("isMusicOn") == "True";
		
		if(!PlayerPrefs.HasKey("isSoundOn")){
			PlayerPrefs.SetString("isSoundOn", isSoundOn.ToString());
		}
		isSoundOn = PlayerPrefs.GetString("isSoundOn") == "True";

		// Effects volume is either 1 or 0; music is handled through separate sources.
		SoundsController.instance.SetVolToSounds(isSoundOn?1:0);
		PlayerPrefs.SetString("isMusicOn", isMusicOn.ToString());
		if(instance.isMusicOn){
			if(!SoundsController.instance.menuBg.isPlaying){
				SoundsController.instance.menuBg.Play();
			}
		}
	}

	void purchaseSuccessfulEvent (GooglePurchase purchase) {
				OnBuy(purchase.productId);
		}
	void restoreTransactionsFinishedEvent () {
		OnRestorePurchaseFinished ();
	}
	void restoreTransactionsFailedEvent (string result) {
		OnRestorePurchaseFinished ();
	}

	void OnRestorePurchaseFinished () {
		InAppBtn.isPressed = false;
		// Turning the restore screen off and on again re-runs its enable logic so it redraws after
		// a restore succeeds or fails.
		shopScrens[3].gameObject.SetActive (false);
		shopScrens [3].gameObject.SetActive (true);
	}

		
	void Start () {

		if (!isInited) {
			isInited = true;
			string key = "GOOGLE_PLAY_LICENSE_KEY";
			GoogleIAB.init (key);	
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSuccessfulEvent;
			GoogleIABManager.restoreTransactionsFinishedEvent += restoreTransactionsFinishedEvent;
			GoogleIABManager.restoreTransactionsFailedEvent += restoreTransactionsFailedEvent;
		}

		// Copies the ad manager's premium state into the same "no_ads" pref that OnBuy sets.
		if(AdmobManager.instance.isPremium) {
			PlayerPrefs.SetString ("no_ads", "true");
		}

		// Outside the isInited guard, so it is subscribed every time Start runs.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		if(!PlayerPrefs.HasKey("coins")){
			PlayerPrefs.SetInt("coins", 0);
		}

		totalAmountTF.DrawDigits(Model.instance.CoinsAmount.ToString());
		totalLifesTF.DrawDigits(Model.instance.LifesAmount.ToString());
		
		// NONE hides every popup before the main menu is shown.
		ShowPopup(PopupBase.PopupType.NONE);
		OnShowMainMenu();
	}

	void billingSupportedEvent () {
		print ("billingSupportedEvent");
	}

	void billingNotSupportedEvent (string str) {

		print ("billingNotSupportedEvent " + str);
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// The back key quits only from the main menu with no game running; anywhere else it is
			// ignored.
			if(curScreen == ScreenBase.ScreenType.MAIN_MENU && !gameConroller.isStarted){
				Application.Quit();
			}
				
			
			
		}
		
	}

	void OnBackToLevelSelect () {
		ShowPopup(PopupBase.PopupType.NONE);
		// Restores the normal time scale, because pause and the ads popup leave it at 0.
		Time.timeScale = Model.instance.defTimeScale;
		Model.instance.ResetStartersStates();
		ShowScreen(ScreenBase.ScreenType.LEVEL_SELECT);
		gameConroller.StopGame();
		if(instance.isMusicOn){
            if(!SoundsController.instance.menuBg.isPlaying){
				SoundsController.instance.menuBg.Play();
			}
		}
		AdmobManager.instance.Hide();
	}
	void OnLevelSelect () {
		AdmobManager.instance.Hide();
		ShowScreen(ScreenBase.ScreenType.LEVEL_SELECT);
	}
	void OnShowMission () {
		ShowPopup(PopupBase.PopupType.MENU_MISSION);
	}

	public void OnShowGameOverMission () {
		AdmobManager.instance.Hide();
		ShowPopup(PopupBase.PopupType.MISSION);
	}

	void OnShopOpenFromNoGold(){
		ShowPopup(PopupBase.PopupType.NONE);
		ShowScreen(shopScrens[5].screenType);
	}

	void OnShopOpen (string value) {
		// int.Parse throws on text that is not a number, and an index past the array throws as
		// well.
		int index = int.Parse(value);
		
		ShowPopup(PopupBase.PopupType.NONE);
		ShowScreen(shopScrens[index].screenType);
		
	}

	void OnReplay () {
		ShowPopup(PopupBase.PopupType.NONE);
		Time.timeScale = Model.instance.defTimeScale;
		gameConroller.StartGame();
	}

	void OnShowLeaderboards () {
		
	}

	void OnShowMainMenu () {
		ShowPopup(PopupBase.PopupType.NONE);
		
		gameConroller.StopGame();
		startMenu.Hide();
		
		ShowScreen(ScreenBase.ScreenType.MAIN_MENU);
		// Unity's object bool check skips the ad calls while no ad manager exists.
		if(AdmobManager.instance){
			AdmobManager.instance.Hide();
			AdmobManager.instance.ShowInterstital(false);
		}
	}

	void OnBackToMenuFromPause () {
		AdmobManager.instance.Hide();
		Model.instance.ResetStartersStates();
		SoundsController.instance.mainBg.Stop();
		if(instance.isMusicOn){
			
			SoundsController.instance.menuBg.Play();
		}
		
		Time.timeScale = Model.instance.defTimeScale;
		
		gameConroller.StopGame();
		OnShowMainMenu();
		if(AdmobManager.instance){

			AdmobManager.instance.ShowInterstital(false);
		}
	}
	
	public void OnStartGame () {


		ShowPopup(PopupBase.PopupType.NONE);
		ShowScreen(ScreenBase.ScreenType.GAME_PLAY);

		Time.timeScale = Model.instance.defTimeScale;

		// The previous run is stopped before a new one starts, so old state is cleared first.
		gameConroller.StopGame();
		SoundsController.instance.menuBg.Stop();
		gameConroller.StartGame();
	}

	public void OnBackFromShop () {
		ShowPopup(PopupBase.PopupType.NONE);
		ShowScreen(ScreenBase.ScreenType.MAIN_MENU);
	}

	public void AddToTotalCoinsAmount (int score) {
		Model.instance.AddCoins(score);
		totalAmountTF.DrawDigits(Model.instance.CoinsAmount.ToString());
	}

	public void OnOpenSettings () {
		ShowPopup(PopupBase.PopupType.SETTINGS);
	}

	public void OnGameOver () {
		AdmobManager.instance.Show();
		ShowPopup(PopupBase.PopupType.GAME_OVER);		
		// Invoke calls by method name after 0.5 seconds of scaled time, so the name must match a
		// method on the ad manager.
		AdmobManager.instance.Invoke("ShowRequetedInterstita", 0.5f);
	}

	public void OnRevivePopup () {
		
		ShowPopup(PopupBase.PopupType.REVIVE);		
	}

	public void OnPause () {
		// Pause is refused once the world has stopped, for example during the revive freeze.
		if(gameConroller.world.isDone){
			return;
		}
		ShowPopup(PopupBase.PopupType.PAUSE);
		// With timeScale 0, deltaTime is 0, so WorldController's scrolling halts until a resume
		// restores defTimeScale.
		Time.timeScale = 0;
	}

	public void OnShowGameOverPopup () {
		
		AdmobManager.instance.Show();
		AdmobManager.instance.ShowInterstital(false);
		ShowPopup(PopupBase.PopupType.GAME_OVER);
	}


	
	public void OnShowAdsPopup () {		
		ShowPopup(PopupBase.PopupType.ADS);
		Time.timeScale = 0;
	}
	
	public void OnResumeGame () {
		AdmobManager.instance.Hide();
		ShowPopup(PopupBase.PopupType.NONE);
		Time.timeScale = Time.timeScale = Model.instance.defTimeScale;
	}
	public void OnCloseAdsPopup () {		
		ClosePopup(PopupBase.PopupType.ADS);
		Time.timeScale = Time.timeScale = Model.instance.defTimeScale;
	}

	void OnCloseMenu () {
		startMenu.Close();
		
	}

	void OnPlayFromMenu () {
		startMenu.Hide();
		SoundsController.instance.menuBg.Stop();
		gameConroller.StartRun();
	}

	void OnReplayGame () {
		
		Model.instance.ResetStartersStates();
		ShowPopup(PopupBase.PopupType.NONE);
		ShowScreen(ScreenBase.ScreenType.GAME_PLAY);
		Time.timeScale = Model.instance.defTimeScale;
		
		gameConroller.StopGame();
		SoundsController.instance.menuBg.Stop();
		gameConroller.StartGame();
	}

	void OnShowLeaderboadr () {
		
	}

	void OnRateUs () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
	}

	void OnMoreGames () {
		Application.OpenURL("market://search?q=pub:\"Sample+Studio+Publisher\"");
	}

	void OnBuyPremium () {
	}

	void OnSoundOnOff () {
		
		isSoundOn = !isSoundOn;
		PlayerPrefs.SetString("isSoundOn", isSoundOn.ToString());
		
		SoundsController.instance.SetVolToSounds(isSoundOn?1:0);
	}

	void OnMusicOnOff () {

		isMusicOn = !isMusicOn;
		PlayerPrefs.SetString("isMusicOn", isMusicOn.ToString());
		// allScreens[1] being active is used as the menu test: then menu music is played or
		// stopped, otherwise gameplay music.
		if(isMusicOn){		
			
			if(allScreens[1].gameObject.activeSelf){
				if(instance.isMusicOn){
					
					SoundsController.instance.menuBg.Play();
				}
				
			} else{
				if(instance.isMusicOn){
					
					SoundsController.instance.mainBg.Play();
				}
			}
		}
		else{	
			if(allScreens[1].gameObject.activeSelf){
				SoundsController.instance.menuBg.Stop();
				
			} else{

				SoundsController.instance.mainBg.Stop();
			}
		}
			
			
		
		
		
	}
	/// <summary>
	/// Shows the screen whose type matches and hides the rest; curScreen is updated even when no
	/// screen matches.
	/// </summary>
	void ShowScreen (ScreenBase.ScreenType type) {
		foreach (var item in allScreens) {
			if (item.screenType != type) {
				item.Hide();
			} else {
				item.Show();
				
			}
		}
		
		curScreen = type;
		
	}


	/// <summary>
	/// Shows the matching popup, but only NONE hides the others, so for example opening SETTINGS
	/// while PAUSE is up leaves both visible.
	/// </summary>
	void ShowPopup (PopupBase.PopupType type) {
		isAnyPopupOpened = false;
		foreach (var item in allPopups) {
			if (item.popupType == type) {
				item.Show();
			} else if(type == PopupBase.PopupType.NONE){
				item.Hide();
			}
			if(item.gameObject.activeSelf){
				isAnyPopupOpened = true;
			}
		}
	}

	/// <summary>
	/// Hides only the popup of this type and leaves the others as they are.
	/// </summary>
	public void ClosePopup (PopupBase.PopupType type) {
		isAnyPopupOpened = false;
		foreach (var item in allPopups) {
			if (item.popupType == type) {
				item.Hide();
			} 
			if(item.gameObject.activeSelf){
				isAnyPopupOpened = true;
			}
		}
	}

	public void OnRestorePurcheses () {
		GoogleIAB.restoreTransactions();
	}

	/// <summary>
	/// Product IDs are compared with enum names. Coin and heart packs add to the Model, and each
	/// permanent item stores a flag under its own enum name. No-ads also hides the banner and sets
	/// premium. An ID that matches nothing is ignored.
	/// </summary>
	public void OnBuy (string productID){

		if(productID == Model.purchaseIDs.zr_expendebles_softcurrency1.ToString()){
			Model.instance.AddCoins(2500);
		} else if(productID == Model.purchaseIDs.zr_expendebles_softcurrency2.ToString()){
			Model.instance.AddCoins(7500);
		}else if(productID == Model.purchaseIDs.zr_expendebles_softcurrency3.ToString()){
			Model.instance.AddCoins(15000);
		}else if(productID == Model.purchaseIDs.zr_expendebles_hearts1.ToString()){
			Model.instance.AddLifes(5);
		}else if(productID == Model.purchaseIDs.zr_expendebles_hearts2.ToString()){
			Model.instance.AddLifes(15);
		}else if(productID == Model.purchaseIDs.zr_expendebles_hearts3.ToString()){
			Model.instance.AddLifes(30);
		}else if(productID == Model.purchaseIDs.zr_everlast_discount.ToString()){
			PlayerPrefs.SetInt(Model.purchaseIDs.zr_everlast_discount.ToString(), 1); 	
			PlayerPrefs.SetInt("half_price", 1);
		}else if(productID == Model.purchaseIDs.zr_no_ads.ToString()){
			PlayerPrefs.SetInt(Model.purchaseIDs.zr_no_ads.ToString(), 1); 	
			PlayerPrefs.SetString("no_ads", "true");
			AdmobManager.instance.Hide();
			AdmobManager.instance.isPremium = true;
		}else if(productID == Model.purchaseIDs.zr_everlast_secondchance.ToString()){
			Model.instance.strongBoosts.SecondChance.isActivated = true;
			Model.instance.startBoosts.SecondChance.isActivated = true;
			PlayerPrefs.SetInt(Model.purchaseIDs.zr_everlast_secondchance.ToString(), 1);

		}else if(productID == Model.purchaseIDs.zr_everlast_doubleearn.ToString()){
			Model.instance.startBoosts.CandyX2.isActivated = true;
			Model.instance.strongBoosts.CandyX2.isActivated = true;
			PlayerPrefs.SetInt(Model.purchaseIDs.zr_everlast_doubleearn.ToString(), 1);
		}
		
		
	}

	

	public void OnCloseAllPopups () {
		ShowPopup(PopupBase.PopupType.NONE);
		
	}

	

	public void OnShowImprovePopup () {
		ShowPopup(PopupBase.PopupType.IMPROVE);
		
	}
	void OnCloseImprovePopup(string answer){
		// "1" confirms the upgrade; any other answer only closes the popup.
		if(answer == "1"){
			ImprovePregressComponent.curImpruving.Improve();
		}
		ClosePopup(PopupBase.PopupType.IMPROVE);
		// Toggling the shop screen off and on makes it redraw with the new upgrade level.
		shopScrens[1].gameObject.SetActive(false);
		shopScrens[1].gameObject.SetActive(true);
	}	
	public void OnShowStarterConfirmPopup () {
		ShowPopup(PopupBase.PopupType.CONFIRM_STARTER);
		
	}
	public void OnOpenNoGoldPopup () {
		ShowPopup(PopupBase.PopupType.NO_GOLD);
		
	}
	void OnCloseStarterConfirmPopup(string answer){
		if(answer == "1"){
			// "1" activates the pending starter item; any other answer only closes the popup.
			StarterShopComponent.curentStarterShipngItem.Activate();
		}
		ClosePopup(PopupBase.PopupType.CONFIRM_STARTER);
		shopScrens[2].gameObject.SetActive(false);
		shopScrens[2].gameObject.SetActive(true);
	}	
	

	
}
