/*
 * Drives one game job per test through GameTest's helpers. Launch loads the scene on the test's
 * own prefs file. StartRun clears the road and taps Play. Each test then mixes Run commands, Spawn
 * of road items beside the player and direct calls into game singletons before asserting on shown
 * digits, prefs and component state. Calling Launch again mid-test restarts on the same prefs
 * file, which is how saved state is checked. Later assertions depend on the waits and taps that
 * come before them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of the game, played as a player would from the host.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Launch_ShowsMenuWithTotalsMusicAndBannerAndCountsLaunches()
	{
		// Coins and lives are seeded as prefs before the scene loads, so the menu counters must
		// show them as saved values.
		Launch(true, ("coins", 120), ("lifes", 3));
		Run("wait 1.5");
		Assert.Equal(ScreenBase.ScreenType.MAIN_MENU, UIController.instance.curScreen);
		Assert.Equal("120", Digits("TotalCandies"));
		Assert.Equal("3", Digits("TotalLifes"));
		Assert.True(SoundsController.instance.menuBg.isPlaying);
		Assert.True(AdMobAndroid.bannerVisible);
		// This second Launch reuses the prefs file set in the GameTest constructor, so the launch
		// counter has seen both starts and reads 2.
		Launch();
		Assert.Equal(2, PlayerPrefs.GetInt("StartApplAmount"));
	}

	[Fact]
	public void Run_TutorialComesFirstThenMetresGrowAndSpeedEasesUp()
	{
		// Passing false leaves isTutorialComplete unset, so the run opens with the tutorial and
		// the metres counter stays at 0 through the first wait.
		Launch(false);
		StartRun();
		Assert.Equal(ScreenBase.ScreenType.GAME_PLAY, UIController.instance.curScreen);
		Run("wait 2");
		Assert.Equal("0", Digits("Metres"));
		// Presses in both directions, a hold and a tap-release walk through the tutorial; the test
		// only requires that the completion key is written afterwards.
		Run("press 1;wait 0.3;press -1;wait 0.3;press 1;wait 0.3;release;wait 0.2;press 1;release;wait 0.2");
		Assert.True(PlayerPrefs.HasKey("isTutorialComplete"));
		float speed = Game.world.speed;
		Run("wait 5");
		Assert.True(Game.world.distance > 5);
		// Metres shown are the doubled distance, rounded; for example, a distance of 6.3 shows 13.
		Assert.Equal(Mathf.RoundToInt(Game.world.distance * 2).ToString(), Digits("Metres"));
		Assert.True(Game.world.speed > speed);
		Assert.True(Game.angryHands.speed > 0 && Game.angryHands.transform.position.y < Game.player.transform.position.y);
	}

	[Fact]
	public void Road_BlocksComeAndGoLocationChangesTapJumpsAndAWallCrashes()
	{
		Launch();
		Run("tap Play");
		// The first onscreen block is kept as a Unity reference; after the wait it must compare
		// equal to null, as a destroyed Unity object does.
		BgBlock first = Game.world.blocksOnscreen[0];
		Run("wait 3");
		Assert.True(first == null);
		Assert.StartsWith("A_", Game.world.lastAddedBlock.name);
		// Adding 100 to the distance is expected to move the road into the next location, whose
		// block names start with B_.
		Game.world.distance += 100;
		Run("wait 2");
		Assert.StartsWith("B_", Game.world.lastAddedBlock.name);
		CalmRoad();
		// CalmRoad runs first, so the replayed run meets only spawned items; press 0 then release
		// is a tap that starts a jump.
		Run("tap Pause;tap ReplayFromPause;wait 5;press 0;release;wait 0.1");
		Assert.True(Game.player.isJump);
		// 0.2 is one fifth, matching a single jump toward a five-jump goal.
		Assert.Equal(0.2f, MissionsController.instance.missionsInProgress.First(m => m is MissionJumpByRun).result, 3);
		Run("wait 1");
		// Spawn places the wall at the player's own position on the newest block, so it is hit
		// within the next 0.1 seconds and both player and world stop.
		Spawn("Wall");
		Run("wait 0.1");
		Assert.True(Game.player.isDone && Game.world.isDone);
	}

	[Fact]
	public void Pickups_CandiesAddToTheCounterDoubledByCandyX2AndSuperCandyPopsItsValue()
	{
		Launch();
		StartRun();
		Spawn("coins");
		Run("wait 0.1");
		Assert.Equal("1", Digits("Candies"));
		// candy_x2 doubles the next plain candy, so 1 + 2 = 3.
		Spawn("candy_x2");
		Run("wait 0.1");
		Spawn("coins");
		Run("wait 0.1");
		Assert.Equal("3", Digits("Candies"));
		// The super candy then adds 10 undoubled, so 3 + 10 = 13; its popup shows 10 and is gone
		// about a second later.
		Spawn("coin10");
		Run("wait 0.1");
		Assert.Equal("13", Digits("Candies"));
		Assert.Equal("10", Digits("PopupScore(Clone)"));
		Run("wait 1.1");
		Assert.False(Active("PopupScore(Clone)"));
	}

	[Fact]
	public void Crash_ReviveForLivesThenSkipEndsTheRunAndBanksIt()
	{
		// With five lives the crash offers a revive, and the one candy picked up before it is the
		// whole score of the run.
		Launch(true, ("lifes", 5), ("coins", 50));
		StartRun();
		Spawn("coins");
		Run("wait 2");
		Spawn("Wall");
		Run("wait 2.2");
		Assert.True(Active("RevivePopup"));
		// Reviving costs one life, 5 to 4. The player resumes while the world stays stopped for a
		// moment longer, which the next wait checks.
		Run("tap Revive;wait 0.5");
		Assert.Equal(4, Model.LifesAmount);
		Assert.True(Game.world.isDone && !Game.player.isDone);
		Run("wait 0.6");
		Assert.False(Game.world.isDone);
		Run("wait 2.4");
		Spawn("Wall");
		// The second crash is skipped, and the long wait lets the end-of-run popups finish before
		// the totals are read.
		Run("wait 2.2;tap Skip;wait 6");
		Assert.True(Active("GameOverPopup"));
		int metres = Mathf.RoundToInt(Game.world.distance * 2);
		Assert.Equal("1", Digits("Score"));
		Assert.Equal(metres.ToString(), Digits("GameOverMetres"));
		Assert.Equal(metres.ToString(), Digits("Best"));
		Assert.Equal(metres, Model.BestMeters);
		// Banking adds the run's single candy to the 50 seeded coins, giving 51. The best equals
		// this run's metres because the prefs start empty.
		Assert.Equal(51, Coins);
		Assert.Contains(log, l => l.Contains("score " + metres + " kept"));
	}

	[Fact]
	public void Pause_FreezesTimeResumesReplaysAndGoesBackToTheMenu()
	{
		Launch();
		StartRun();
		// The distance is captured after the pause, so it must stay unchanged while timeScale is
		// 0.
		Run("wait 1;tap Pause");
		float distance = Game.world.distance;
		Run("wait 1");
		Assert.True(Active("PausePopup") && Time.timeScale == 0 && Game.world.distance == distance);
		Run("tap Resume;wait 1");
		Assert.True(Time.timeScale == 1 && Game.world.distance > distance);
		Run("tap Pause;tap ReplayFromPause;wait 0.1");
		// Replay starts a new run, so its distance after 0.1 seconds is below the value captured
		// earlier.
		Assert.True(Game.world.distance < distance && Time.timeScale == 1);
		Run("tap InRunPause");
		Assert.True(Time.timeScale == 0 && Active("InRunMenu"));
		Run("tap InRunMute;tap InRunPause");
		Assert.True(Time.timeScale == 1 && Get<GetReady>("GetReady").isMuted && !SoundsController.instance.mainBg.isPlaying);
		Run("tap Pause;tap MenuFromPause;wait 0.1");
		Assert.Equal(ScreenBase.ScreenType.MAIN_MENU, UIController.instance.curScreen);
		// The anti-trap starter is flagged directly, so that leaving for level select can be seen
		// to clear it.
		Model.startBoosts.AntiTrap.isActivated = true;
		Run("tap Play;tap Pause;tap LevelsFromPause");
		Assert.True(UIController.instance.curScreen == ScreenBase.ScreenType.LEVEL_SELECT && !Active("PausePopup") && Time.timeScale == 1);
		Assert.False(Model.startBoosts.AntiTrap.isActivated);
	}

	[Fact]
	public void Missions_ACompletedOneFliesItsPrizeAndIsReplacedAndProgressSurvivesARestart()
	{
		// Ten seeded coins plus a mission prize of 100 give the 110 checked after the popup.
		Launch(true, ("coins", 10));
		Assert.Equal(3, MissionsController.instance.missionsInProgress.Count);
		StartRun();
		Run("wait 1");
		// Five tap-jumps spaced 0.7 seconds apart fulfil the five-jump mission that the popup then
		// lists.
		for (int i = 0; i < 5; i++)
			Run("press 0;release;wait 0.7");
		Spawn("Wall");
		Run("wait 2.2");
		Assert.True(Active("MissionPopup"));
		Assert.Contains(Get<MissionPopup>("MissionPopup").rowsConteiner.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "Jump 5 times in one run");
		Run("wait 6");
		Assert.Equal(110, Coins);
		Assert.True(Active("GameOverPopup"));
		// The completed jump mission leaves the current list. After a restart its group index has
		// advanced to 1, and the menu popup still shows three rows.
		Assert.DoesNotContain(MissionsController.instance.curMissions, m => m.type == Mission.Type.JUMP_N_TIMES);
		Launch();
		Assert.Equal(1, MissionsController.instance.missionsGroups[1].curMissionIndex);
		Run("tap Missions");
		Assert.Equal(3, Get<MissionPopup>("MenuMissionPopup").rowsConteiner.childCount);
	}

	[Fact]
	public void PowerUpShop_ConfirmRaisesTheLevelOrOpensNoGold()
	{
		Launch(true, ("coins", 600));
		// 600 coins less the first magnet level leaves 100, so that level cost 500. The next price
		// of 1000 is then above the balance and opens NoGoldPopup.
		Run("tap Shop;tap Shop1;tap Improve_magnit;tap ConfirmImprove");
		Assert.Equal(1, Model.powerUps.curMagnitLevel);
		Assert.Equal(100, Coins);
		Assert.Equal("1000", Digits("Cost_magnit"));
		Assert.Equal("7 sec", Get<UnityEngine.UI.Text>("Level_magnit").text);
		Run("tap Back");
		Assert.Equal("100", Digits("TotalCandies"));
		Run("tap Shop;tap Shop1");
		// The new level may show either as a pip object or as the first level sprite of the
		// improve control.
		Assert.True(Active("Pip1") || Get<ImprovePregressComponent>("Improve_magnit").levelSprites[1].activeSelf);
		Run("tap Improve_magnit;tap ConfirmImprove");
		Assert.True(Active("NoGoldPopup"));
		Assert.Equal(1, Model.powerUps.curMagnitLevel);
	}

	[Fact]
	public void StarterShop_ABoughtStarterWorksForOneRun()
	{
		Launch(true, ("coins", 600));
		// The starter also costs 500. Once bought, it doubles the first candy of the next run and
		// is cleared after that run ends on the wall.
		Run("tap Shop;tap Shop2;tap Starter_candy_x2;tap ConfirmStarter");
		Assert.Equal(100, Coins);
		Assert.True(Active("Bought_candy_x2"));
		Run("tap Back");
		StartRun();
		Spawn("coins");
		Run("wait 0.1");
		Assert.Equal("2", Digits("Candies"));
		Spawn("Wall");
		Run("wait 3");
		Assert.False(Model.startBoosts.CandyX2.isActivated);
	}

	[Fact]
	public void InAppPurchases_StoreAnswersUnpaidAndAPaidAnswerCredits()
	{
		Launch();
		// A purchase tap alone pays nothing: the button shows a waiting state, then returns to its
		// buy state with no coins added.
		Run("tap Shop;tap Shop5;tap zr_expendebles_softcurrency1");
		Assert.True(Active("Waiting_zr_expendebles_softcurrency1"));
		Run("wait 0.1");
		Assert.True(Active("Buy_zr_expendebles_softcurrency1"));
		Assert.Equal(0, Coins);
		// Only the raised success event credits; the soft-currency pack is worth 2500.
		GoogleIABManager.RaisePurchaseSucceeded("zr_expendebles_softcurrency1");
		Assert.Equal(2500, Coins);
		Run("tap Back;tap Shop;tap Shop4");
		GoogleIABManager.RaisePurchaseSucceeded("zr_expendebles_hearts1");
		Assert.Equal("5", Digits("ShopLifes"));
		Run("tap Back");
		// A second heart purchase, raised after leaving the lives shop, leaves the shown 5
		// unchanged.
		GoogleIABManager.RaisePurchaseSucceeded("zr_expendebles_hearts1");
		Assert.Equal("5", Digits("ShopLifes"));
		Run("tap Shop;tap Shop3");
		GoogleIABManager.RaisePurchaseSucceeded("zr_everlast_secondchance");
		Run("wait 1");
		Assert.True(Model.startBoosts.SecondChance.isActivated && Active("Owned_zr_everlast_secondchance"));
		// Restore with nothing owned only logs a message, keeps the shop screen and releases the
		// pressed state of the in-app buttons.
		Run("tap Restore;wait 0.1");
		Assert.True(Active("InAppShopScreen") && !InAppBtn.isPressed);
		Assert.Contains(log, l => l.Contains("nothing to restore"));
	}

	[Fact]
	public void Ads_BannerFollowsTheScreensAndInterstitialsWaitForTheirTime()
	{
		Launch();
		Run("wait 1.5");
		Assert.True(AdMobAndroid.bannerVisible);
		Run("tap Levels");
		Assert.False(AdMobAndroid.bannerVisible);
		// An interstitial asked for right after launch is not shown; after a further 301 seconds
		// the same call shows one.
		AdmobManager.instance.ShowInterstital();
		Run("wait 0.1");
		Assert.Equal(0, AdMobAndroid.interstitialsShown);
		Run("wait 301");
		AdmobManager.instance.ShowInterstital();
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
	}

	[Fact]
	public void Social_SharePaysOnceAndTheLeaderboardShows()
	{
		Launch();
		// The first share pays 20 coins and hides the award hint; a second share pays nothing.
		Run("tap Share;wait 0.1");
		Assert.Equal(20, Coins);
		Assert.False(Active("ShareAwardHint"));
		Run("tap Share;wait 0.1");
		Assert.Equal(20, Coins);
		// A posted score is expected to appear in the log when the leaderboard opens.
		SocialService.instance.PostScore(42);
		Run("tap Leaderboard");
		Assert.Contains(log, l => l.Contains("42"));
	}

	[Fact]
	public void Settings_SoundAndMusicSwitchesAreSavedAndApplied()
	{
		Launch();
		// Sound off mutes effects, keys and footsteps, while music off stops the menu track
		// without lowering its volume.
		Run("tap Settings;tap SoundSwitch;tap MusicSwitch");
		Assert.Equal(0, SoundsController.instance.click.volume);
		Assert.True(Get<AudioSource>("Key1").volume == 0 && Get<StepsSound>("PlayerAnim").steps[0].volume == 0 && SoundsController.instance.menuBg.volume == 1);
		Assert.False(SoundsController.instance.menuBg.isPlaying);
		Assert.True(Active("SoundSwitchOff") && !Active("MusicSwitchOn"));
		// Both switches are saved, so after a restart both flags are off and even a freshly
		// spawned zombie is silent.
		Launch();
		Assert.False(UIController.instance.isSoundOn || UIController.instance.isMusicOn);
		Assert.Equal(0, Spawn("zombie", 3).GetComponent<AudioSource>().volume);
	}

	[Fact]
	public void Languages_RussianSpritesTextsShopAndShare()
	{
		// The language is read from this variable when the scene loads, so it is set before
		// Launch; GameTest's constructor clears it for the next test.
		Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Russian");
		Launch();
		Assert.Equal("ИГРАТЬ", Get<UnityEngine.UI.Text>("PlayLabel").text);
		Assert.Equal("logo_ru", Get<SpriteRenderer>("Logo").sprite.name);
		Run("tap Shop;tap Shop1");
		Assert.Equal("Магнит", Get<UnityEngine.UI.Text>("Name_magnit").text);
		Run("tap Back;tap Share;wait 0.1;tap Missions");
		Assert.Contains(log, l => l.Contains("Я только что замочил"));
		Assert.Contains(Get<MissionPopup>("MenuMissionPopup").rowsConteiner.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "Прыгни 5 раз за забег");
	}

	[Fact]
	public void Menus_ShopsLevelsStartMenuSlideButtonLinksAndEscape()
	{
		Launch();
		Run("tap Shop;tap Shop4");
		Assert.Equal(ScreenBase.ScreenType.SHOP_LIFES, UIController.instance.curScreen);
		Run("tap Back;tap Levels");
		Assert.Equal(ScreenBase.ScreenType.LEVEL_SELECT, UIController.instance.curScreen);
		Run("tap BackFromLevels;tap StartMenu;wait 0.5");
		// The start menu slides to a local y of -2.5 within half a second.
		Assert.Equal(-2.5f, Get<StartMenu>("StartMenu").transform.localPosition.y, 2);
		Run("tap PlayFromMenu;wait 1");
		Assert.True(UIController.instance.curScreen == ScreenBase.ScreenType.GAME_PLAY && Game.world.distance > 0);
		Run("tap Pause;tap MenuFromPause");
		// Hovering the slide button moves it to x 2.5, and a second later it has moved on to 3.5.
		Run("hover SlideButton;wait 0.6");
		Assert.Equal(2.5f, Get<HidenBtn>("SlideButton").transform.localPosition.x, 2);
		Run("wait 1");
		Assert.Equal(3.5f, Get<HidenBtn>("SlideButton").transform.localPosition.x, 2);
		Run("tap RateUs;tap MoreGames");
		// Rate and more-games open store addresses, which the test sees only through the log.
		Assert.Contains(log, l => l.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.app"));
		Assert.Contains(log, l => l.Contains("OpenURL: market://"));
		// Escape on the menu is expected to quit.
		Run("key escape");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void Text_CountersTheLogAndTheSpeedControl()
	{
		// 305 has three digits, so the counter builds three digit children and centres them by
		// shifting them left by half their summed width.
		Launch(true, ("coins", 305));
		Numbers total = Get<Numbers>("TotalCandies");
		Transform word = total.transform.GetChild(0);
		Assert.Equal(3, word.childCount);
		Assert.Equal(-total.summWidth / 2, word.localPosition.x, 3);
		Run("wait 0.5");
		Assert.Contains("InitCurentMissions", Get<UnityEngine.UI.Text>("LogText").text);
		StartRun();
		// SetSpeed 0.5 is expected to give a start speed of 1.5, and the speed label shows the
		// plain ToString of the world speed.
		Run("send SpeedControl SetSpeed 0.5;wait 1;wait 0");
		Assert.Equal(1.5f, Game.startSpped);
		Assert.Equal(Game.world.speed.ToString(), Get<UnityEngine.UI.Text>("SpeedText").text);
	}

	[Fact]
	public void Background_ScrollsAndWrapsWallsSitAtTheBordersCameraShakes()
	{
		Launch(true, ("lifes", 1));
		// The background layer named 3 scrolls down and, over a minute, wraps around before it
		// falls below -7.
		Transform cloud = Get<Transform>("3");
		float y = cloud.position.y;
		Run("wait 1");
		Assert.True(cloud.position.y < y);
		Run("wait 60");
		Assert.True(cloud.position.y > -7);
		Assert.Equal(-1.23f, Get<Transform>("LeftWall").localPosition.x, 2);
		Assert.Equal(1.23f, Get<Transform>("RightWall").localPosition.x, 2);
		// ShakeWorld moves the camera off the origin for a moment, and a second later it is back
		// at x 0.
		Game.ShakeWorld();
		Run("wait 0.1");
		Assert.NotEqual(Vector3.zero, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0));
		Run("wait 1");
		Assert.Equal(0, Camera.main.transform.position.x);
		StartRun();
		Run("wait 15");
		LevelBGController background = Get<LevelBGController>("LevelBG");
		// After 15 seconds only house background blocks are present; a revive resets the
		// background to its first zone.
		Assert.All(background.GetComponentsInChildren<BgBlock>(), b => Assert.Equal("BgHouses(Clone)", b.name));
		Spawn("Wall");
		Run("wait 2.2;tap Revive;wait 0.1");
		Assert.Equal("BgZone0(Clone)", background.GetComponentsInChildren<BgBlock>()[0].name);
	}

	[Fact]
	public void Sounds_PopPitchRisesAndResetsFootstepsVoicesAndKeys()
	{
		Launch();
		// Each pop raises the pitch, to 1.21 after two, and it falls back to 1 after a 0.6 second
		// pause.
		SoundsController.instance.PlayPop();
		SoundsController.instance.PlayPop();
		Assert.Equal(1.21f, SoundsController.instance.pop.pitch, 2);
		Run("wait 0.6");
		Assert.Equal(1, SoundsController.instance.pop.pitch);
		AudioSource growl = Spawn("zombie", 3).GetComponent<AudioSource>();
		// A step event plays a footstep and makes a zombie three units ahead growl.
		Run("send PlayerAnim OnStep;wait 0");
		Assert.Contains(Get<StepsSound>("PlayerAnim").steps, s => s.isPlaying);
		Assert.True(growl.isPlaying && growl.clip.name.StartsWith("growl"));
		Run("tap Key1");
		Assert.True(Get<AudioSource>("Key1").isPlaying);
		// Only one key sound plays at a time, so Key2 stops Key1.
		Run("tap Key2");
		Assert.False(Get<AudioSource>("Key1").isPlaying);
		Assert.True(Get<AudioSource>("Key2").isPlaying);
	}
}
