/*
 * Runs one play session. StartGame resets the counters and boosts and starts SlowUpdate. Every
 * tenth of a second that loop eases the base speed toward its target and derives the run speed
 * from gameTime. It pushes that speed to the world, the player and angryHands, and adds to the
 * distance counter. Update advances gameTime only while a run is live. A crash goes to Bang, then
 * to ReviveQuestion two seconds later. From there, OnRevive restores the run, or GameOverFunction
 * shows the mission and game-over popups and resets the bonuses.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameController : MonoBehaviour
{

	/// <summary>
	/// Set in Awake; if several objects wake, the last one is what other scripts reach.
	/// </summary>
	public static GameController instance;

    public GameObject popupScorePrefab;

	public GameObject zombiePrefab;
	public PlayerController player;
	public Transform playerStartPos;
	public WorldController world;
	public LevelBGController levelBG;
	public FXController fxController;
	public bool isStarted;
	public bool lockStart;
	public GameObject getReady;
	public GameObject gamepPlayUI;
	public Numbers distanceCounterTF;
	public Numbers coinsCounterTF;
	bool isGameOver;
	public MagnitController magnitController;
	public SocondChanceController secondLifeController;
	public ShieldController shieldController;
	public DoubleCoinsController doubleCoinsontroller;
	public RainCoinsController rainCoinsontroller;
	public FastStartController fastStartCoinsontroller;
	public DoubleGunController doubleGunController;
	public TutorialController tutorial;
	/// <summary>
	/// Target base speed: the run speed adds gameTime * speedIncreesValue to the eased base and is
	/// capped at maxSpeed unless fast start is active.
	/// </summary>
	public float startSpped=1;
	public float maxSpeed=2;
	public float speedIncreesValue=0.01f;
	private int score;
	public int Score{get{return score;}}
	public float gameTime;
	/// <summary>
	/// Eased base speed: StartGame sets it to half of startSpped, SlowUpdate moves it toward
	/// startSpped, and SlowGame divides it by 1.5.
	/// </summary>
	public float _startSpped;
	/// <summary>
	/// gameTime at the previous SlowUpdate tick; the gap since then is the time step used for the
	/// distance sum.
	/// </summary>
	public float prevTimeSnapShot;
	public GameObject eatingZombiePrefab;
	public FollowingAngreeHands angryHands;
	
	private static bool isGameCenterInit;
	/// <summary>
	/// Revives asked for in this run; it picks the revive cost and is zeroed in StartGame.
	/// </summary>
	public int reviveCounter;
	void Awake(){
		instance = this;
		// Seeds the saved score key with 0 on first launch.
		if(!PlayerPrefs.HasKey("score")){
			PlayerPrefs.SetInt("score",0);
		}
		if(PlayerPrefs.HasKey("isMuted"))
		{
		}
	}
	// Use this for initialization
	void Start ()
	{
		// Restores the default time scale, which PlayPause in GetReady sets to 0.
		Time.timeScale = Model.instance.defTimeScale;
	}

    IEnumerator SlowUpdate()
    {
        while (true)
        {

            // WaitForSeconds uses scaled time, so under timeScale 0 the loop stalls and no
            // distance is added.
            yield return new WaitForSeconds(0.1f);
            if (isStarted && !world.isDone)
            _startSpped = iTween.FloatUpdate(_startSpped, startSpped, 3f);
            if (isStarted && !world.isDone)
            {
                // Example: startSpped 1, increment 0.01, eased base at 1 and 50 s of gameTime give
                // 1 + 0.5 = 1.5; a pending fast start adds 3 on top.
                float speed = (fastStartCoinsontroller.isNeedFastSpeed==true ? 3 : 0) + _startSpped + gameTime * speedIncreesValue;
                // The maxSpeed cap applies only while fast start is inactive; with defaults 1, 2
                // and 0.01 the cap of 2 is reached at 100 s of gameTime.
                if(!fastStartCoinsontroller.isActive)
                if (speed > maxSpeed)
                speed = maxSpeed;
                world.speed = speed;
                player.SetSpeed(speed);
                // The hands use the un-eased startSpped at 92 percent, so at 1.5 they run at 1.38,
                // unaffected by SlowGame or fast start.
                angryHands.speed = (startSpped + gameTime * speedIncreesValue) * 0.92f;
            }

            if (isStarted && !player.isDone)
            {
                // Example: speed 1.5 over 0.1 s of gameTime adds 0.225, and the counter shows
                // round(distance * 2).
                world.distance += world.speed * (gameTime - prevTimeSnapShot) * 1.5f;
                distanceCounterTF.DrawDigits(Mathf.RoundToInt(world.distance * 2).ToString());
            }
            // Updated on every tick even outside a run, so idle time never lands in the next
            // distance step.
            prevTimeSnapShot = gameTime;
        }
    }

    public void SlowGame()
    {
        _startSpped = _startSpped / 1.5f;
    }

    // Update is called once per frame
    void Update ()
	{
		// gameTime stops while the world is still starting or is done after a crash, and
		// Time.deltaTime is 0 under pause.
		if(isStarted && !world.isStart && !world.isDone)
		{
			gameTime+=Time.deltaTime;
		}
		
	}


	void OnEnabled(){

	}

	public void StartGame(){  

        // The run starts at half the base speed, and SlowUpdate eases it back up.
        _startSpped = startSpped / 2;

        angryHands.transform.position = angryHands.startPoint.position;
        angryHands.ResetHands();
        // The tutorial runs only when it is not yet complete and fast start is not bought for this
        // run.
        if (!Model.instance.startBoosts.FastStart.isActivated && !TutorialController.isTutorialComplete)
        {
            tutorial.Activate();
        }
        Analytics.gua.sendEventHit("GameEvent", "StartGame", null, -1);
        // Stopping first keeps a single SlowUpdate loop across repeated starts; the string form
        // matches the string-started coroutine.
        StopCoroutine("SlowUpdate");
        StartCoroutine("SlowUpdate");
        SoundsController.instance.menuBg.Stop();
        if (UIController.instance.isMusicOn)
        {
            SoundsController.instance.mainBg.Play();
        }
        reviveCounter = 0;
        gameTime = 0;

		// gameTime was just zeroed, so this starts at speed 1 until the first SlowUpdate tick.
		float curSpeed = 1+gameTime*0.01f;
		world.speed = curSpeed;
		player.SetSpeed(curSpeed);

        score = 0;
        // Adding 0 redraws the coin counter as 0.
        AddScore(0);

        player.Reset();
        // Per-run trackers start again at zero, before StartRun counts the starters.
        MissionsController.instance.InitCurentMissions();
        StartRun();
    }

    public void ShakeWorld()
    {
        // Restarting cuts any shake in progress instead of running two at once.
        StopCoroutine("ShakingCamera");
        StartCoroutine("ShakingCamera");
    }

    /// <summary>
    /// Makes ten jumps 0.05 s apart, each to a random x and y in [-0.05, 0.05] rounded to
    /// hundredths, then puts x and y at 0 and keeps z.
    /// </summary>
    IEnumerator ShakingCamera()
    {
        int counter = 0;
        while (counter<10)
        {
            Camera.main.transform.position = new Vector3(Mathf.RoundToInt(UnityEngine.Random.Range(-0.05f, 0.05f) * 100) / 100.0f, Mathf.RoundToInt(UnityEngine.Random.Range(-0.05f, 0.05f) * 100) / 100.0f, Camera.main.transform.position.z);
            yield return new WaitForSeconds(0.05f);
            counter++;
        }
        Camera.main.transform.position = new Vector3(0, 0, Camera.main.transform.position.z);
    }

	/// <summary>
	/// Called from StartGame. It sets the distance baseline, plays the music if it is not already
	/// on, starts the world, background and player, then applies and reports each bought start
	/// boost.
	/// </summary>
	public void StartRun(){      
        prevTimeSnapShot = gameTime;
        isStarted = true;
        if (UIController.instance.isMusicOn && !SoundsController.instance.mainBg.isPlaying)
        {
            SoundsController.instance.mainBg.Play();
        }
        world.StartPlay ();
		levelBG.StartPlay ();
		player.StartPlay ();

        // Double candy and anti-trap get only a mission report here; ImmortalShield reads the
        // CandyX2 flag itself when scoring.
        if (Model.instance.startBoosts.CandyX2.isActivated)
        {
            MissionsEventManager.instance.OnCollectAction(Bonus.BonusType.candy_x2);
        }

        if (Model.instance.startBoosts.SecondChance.isActivated)
        {
            ActivateSecondChanse();
            MissionsEventManager.instance.OnCollectAction(Bonus.BonusType.secondChanse);
        }

        if (Model.instance.startBoosts.FastStart.isActivated)
        {
            ActivateFastStart();
            MissionsEventManager.instance.OnCollectAction(Bonus.BonusType.fastStart);
        }

        if (Model.instance.startBoosts.AntiTrap.isActivated)
        {
            MissionsEventManager.instance.OnCollectAction(Bonus.BonusType.antiTrap);
        }

        MissionsEventManager.instance.OnStartRunAction();

    }
	
	public void StopGame(){      
        Restart();
		}



    void StartMusic()
    {

    }

	/// <summary>
	/// Ends the run without popups: it clears the run flags, freezes the player body and its
	/// tweens, and resets the world.
	/// </summary>
	void Restart(){
		magnitController.Deactivate();
		isGameOver = false;
		isStarted = false;
		player.isDone = true;
		player.rigidbody2D.isKinematic = true;
		iTween.Stop(player.gameObject);

		world.Reset ();
	}



	/// <summary>
	/// The prefab needs a DrawDigits receiver, because SendMessage with default options logs an
	/// error without one; the popup is destroyed after the FX lifetime.
	/// </summary>
	public void DrawPopupScore(int score,Vector3 pos){
		GameObject popup = Instantiate (popupScorePrefab) as GameObject;
		popup.SendMessage ("DrawDigits",score.ToString());
		popup.transform.position = pos;
		Destroy(popup, fxController.lifeTime);
	}
	
	/// <summary>
	/// The default of 1 counts one pickup, and the counter is redrawn on every call.
	/// </summary>
	public void AddScore(int n = 1){
		score+=n;
		coinsCounterTF.DrawDigits(score.ToString());
	}

	public void Bang(){
		// Setting isDone halts SlowUpdate speed changes and gameTime until a revive.
		world.isDone = true;
		SoundsController.instance.mainBg.Stop ();
		if (UIController.instance.isMusicOn)
		{
			SoundsController.instance.gameOver.Play ();
		}
		// Invoke uses scaled time, so the prompt comes 2 s of game time after the crash.
		Invoke ("ReviveQuestion",2);
        if (rainCoinsontroller.isActive)
        {
            rainCoinsontroller.Deactivate();
        }

	}

	/// <summary>
	/// Charges the cost that ReviveQuestion checked and closes the prompt. It stops the countdown
	/// tween so game over does not fire, then restores the world, background and player and
	/// activates and uses the second-chance controller.
	/// </summary>
	public void OnRevive(){
        Analytics.gua.sendEventHit("GameEvent", "OnRevive", null, -1);
        MissionsEventManager.instance.OnReviveAction();

        Model.instance.SpentLifes(Model.instance.GetReiveCost(reviveCounter));
        UIController.instance.ClosePopup(PopupBase.PopupType.REVIVE);
		iTween.Stop (this.gameObject);
        print("Revive");
		world.Revive();
		levelBG.Revive();
		player.Revive();
		secondLifeController.Activate ();
		secondLifeController.UseSecondChance();
	}

	/// <summary>
	/// Stopping the countdown first keeps GameOverFunction from also firing when the tween
	/// completes.
	/// </summary>
	private void OnSkipRevive(){
		iTween.Stop (this.gameObject);
		GameOverFunction ();
	}

    /// <summary>
    /// Increments first, so the first crash asks for the cost at counter 1, and OnRevive charges
    /// that same cost.
    /// </summary>
    public void ReviveQuestion(){
        reviveCounter++;

        // With too few lives there is no prompt, and the game goes straight to game over.
        if (Model.instance.GetReiveCost(reviveCounter) > Model.instance.LifesAmount)
        {
            GameOverFunction();
            return;
        }

        // A 4 s real-time tween counts down the prompt and runs GameOverFunction when it
        // completes; OnRevive and OnSkipRevive stop it with iTween.Stop on this object.
        iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", 1, "time", 4,"ignoretimescale",true,"onupdate", "ReviveUpdate", "oncomplete", "GameOverFunction"));
		UIController.instance.OnRevivePopup ();
        if (rainCoinsontroller.isActive)
        {
            rainCoinsontroller.Deactivate();
        }
		world.isDone = true;
	}

	private void ReviveUpdate(float val){
	}

	public void GameOverFunction(){

        // The duration sent is gameTime in seconds.
        Analytics.gua.sendEventHit("GameEvent", "GameOver", "dur:" + gameTime.ToString(), -1);
        MissionsEventManager.instance.OnCompleteRunAction();
        UIController.instance.ClosePopup(PopupBase.PopupType.REVIVE);
		// * Если есть выполненные миссии 
        if (MissionsController.instance.IsHasCompletedMissions())
        {
            // - включаем попап с выполнеными мисиями 
            UIController.instance.OnShowGameOverMission();
            // + Включаем счетчик вызова гейм оувер попапа
            Invoke("ShowGameOverPopup", 5);
        }
        else
        {
            ShowGameOverPopup();
        }

    }

    /// <summary>
    /// Runs directly or 5 s after the mission popup. The best distance uses the same round(distance
    /// * 2) as the counter and is saved only when beaten.
    /// </summary>
    void ShowGameOverPopup()
    {
        UIController.instance.ClosePopup(PopupBase.PopupType.MISSION);
        MissionsController.instance.InitCurentMissions();

		if(Model.instance.BestMeters < Mathf.RoundToInt(world.distance*2))
			{
			Model.instance.SetBestMetres(Mathf.RoundToInt(world.distance*2));
		}
        UIController.instance.OnShowGameOverPopup ();
        
        UIController.instance.gameOverPopup.DrawResult(score , Mathf.RoundToInt(world.distance * 2));
		if(magnitController.isActive){
			magnitController.Deactivate();
		}
		// Bonus controllers and bought starters are reset so nothing carries into the next run.
		ResetBonusesStates();
		Model.instance.ResetStartersStates();
		}

    void ResetBonusesStates()
    {
        magnitController.Deactivate();
        shieldController.Deactivate();
        rainCoinsontroller.Deactivate();
        doubleGunController.Deactivate();
    }

	/// <summary>
	/// The Activate methods forward to the matching controller, so callers need only the
	/// GameController instance.
	/// </summary>
	public void ActivateSecondChanse(){
		secondLifeController.Activate();
	}

	public void ActivateMagnite(){
		magnitController.Activate();
	}

	public void ActivateShield(){
		shieldController.Activate();
	}

	public void ActivateDoubleGun(){
		doubleGunController.Activate();
	}

	public void ActivateRain(){
		rainCoinsontroller.Activate();
	}

	public void ActivateDoubleCoins(){
		doubleCoinsontroller.Activate();
	}

	public void ActivateFastStart(){
		fastStartCoinsontroller.Activate();
	}

}
