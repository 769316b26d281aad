/*
 * Checks the rules that the menu jobs rest on. Mission trackers are built from the game's own
 * template prefabs, prefs such as group indexes, coins and power-up levels are seeded, and
 * purchase events are raised directly. Trackers made by Track have a goal of 2, so a single
 * counted event shows as a result of 0.5. Several tests restart with Launch on the same prefs file
 * to show that progress, swaps, levels, starters and premium are saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules of missions, shops, purchases, ads and languages that the menu jobs rest on.</summary>
public class MenuRuleTests : GameTest
{
	/// <summary>
	/// Instantiates the template registered for a mission type and gives it a new mission with the
	/// id test plus the type name, a goal of 2 and the given bonus type.
	/// </summary>
	static MissionGO Track(Mission.Type type, Bonus.BonusType bonus = Bonus.BonusType.NONE)
	{
		GameObject template = MissionsController.instance.templatePrefabs.First(t => t.type == type).templatePrefab;
		MissionGO tracker = ((GameObject)UnityEngine.Object.Instantiate(template)).GetComponent<MissionGO>();
		tracker.missionPrefs = new Mission { type = type, id = "test" + type, _params = new MissionAllParamsPrefs { amountInt = 2, bonusType = bonus } };
		return tracker;
	}

	[Fact]
	public void MissionKinds_EachCountsItsOwnEvents()
	{
		Launch(true, ("coins", 0));
		StartRun();
		// Makes one tracker per mission type; the bonus is magnet for collecting bonuses, zombie
		// for the buckshot kill and second chance for all the rest.
		var kinds = Enum.GetValues<Mission.Type>().ToDictionary(t => t, t => Track(t, t == Mission.Type.COLLECT_BONUSES ? Bonus.BonusType.magnit
			: t == Mission.Type.KILL_N_WITH_BUCKSHOT ? Bonus.BonusType.zombie : Bonus.BonusType.secondChanse));
		// A distance goal of 1000 keeps the no-power-up run mission at a fraction.
		kinds[Mission.Type.RUN_N_METERS_WITHOUT_POWERUPS].missionPrefs._params.amountInt = 1000;
		// One jump, then a trap, a magnet, a candy collected under the magnet and a zombie shot
		// with the double gun, each counted once.
		Run("wait 0.1;press 0;release;wait 0.7");
		Spawn("Trap");
		Run("wait 0.1");
		Spawn("magnit");
		Run("wait 0.1");
		Spawn("coins");
		Run("wait 0.1");
		Spawn("zombie", 4);
		Game.ActivateDoubleGun();
		Run("wait 1");
		// Second-chance use and a revive are raised straight on the event manager.
		MissionsEventManager.instance.OnCollectAction(Bonus.BonusType.secondChanse);
		MissionsEventManager.instance.OnReviveAction();
		Assert.Equal(0.5f, kinds[Mission.Type.JUMP_N_TIMES].result);
		Assert.Equal(0.5f, kinds[Mission.Type.RUN_BY_TRAP_N_TIMES].result);
		Assert.Equal(0.5f, kinds[Mission.Type.COLLECT_BONUSES].result);
		Assert.Equal(0.5f, kinds[Mission.Type.GET_N_COINS_BY_MAGNIT].result);
		Assert.Equal(0.5f, kinds[Mission.Type.KILL_N_WITH_BUCKSHOT].result);
		Assert.Equal(0.5f, kinds[Mission.Type.USE_STARTER_N_TIME_GLOBALY].result);
		Assert.Equal(0.5f, kinds[Mission.Type.REVIVE_N_TIMES].result);
		// The revive count is saved under a key that ends in the tracker id, testREVIVE_N_TIMES.
		Assert.Equal(1, PlayerPrefs.GetInt("CollectGlobally_ReviveREVIVE_N_TIMES".Replace("REVIVE_N_TIMES", "testREVIVE_N_TIMES")));
		float distance = Game.world.distance;
		// Completing the run feeds in distance and score: the metre missions report the raw
		// distance, and the candy mission reports Score / 2.
		MissionsEventManager.instance.OnCompleteRunAction();
		Assert.Equal(distance, kinds[Mission.Type.RUN_N_METERS].result);
		Assert.Equal(distance, kinds[Mission.Type.USE_STARTER_AND_RUN_N_METERS].result);
		Assert.Equal(Game.Score / 2f, kinds[Mission.Type.COLLECT_COINS].result);
		Assert.Equal(0.5f, kinds[Mission.Type.BEAT_SELF_BEST_N_TIMES_1_BY_1].result);
		// The no-power-up mission must show some progress yet stay below distance / 500.
		Assert.InRange(kinds[Mission.Type.RUN_N_METERS_WITHOUT_POWERUPS].result, 0.0001f, distance / 500 - 0.0001f);
	}

	[Fact]
	public void MissionGroup_IsFinishedOnlyAfterItsLastMissionAndGlobalProgressSurvivesARestart()
	{
		// group_2 = 1 starts the second group at its second mission, and unusedGroup is set to
		// NONE before the missions are completed.
		Launch(true, ("group_2", 1));
		MissionsController missions = MissionsController.instance;
		MissionsGroup group = missions.missionsGroups[1];
		missions.unusedGroup = MissionsGroup.Type.NONE;
		missions.CompleteMission(group.missions[1]);
		Assert.False(group.isFinished);
		Assert.Contains(group.missions[2], missions.curMissions);
		missions.CompleteMission(group.missions[2]);
		Assert.True(group.isFinished);
		// One revive is counted globally before the restart and still shows as 0.5 of the revive
		// mission afterwards.
		MissionsEventManager.instance.OnReviveAction();
		Launch();
		Assert.True(missions.missionsGroups[1].isFinished);
		Assert.Equal(0.5f, MissionsController.instance.missionsInProgress.First(m => m is MissionReviveGlobaly).result);
	}

	[Fact]
	public void Missions_ALeftRunsCountsEndWithItAndASwapSurvivesARestart()
	{
		Launch();
		StartRun();
		for (int i = 0; i < 3; i++)
			Run("press 0;release;wait 0.7");
		// Leaving the run by replay resets the per-run jump count to 0.
		Run("tap Pause;tap ReplayFromPause");
		Assert.Equal(0, MissionsController.instance.missionsInProgress.First(m => m is MissionJumpByRun).result);
		Launch(true, ("group_2", 2));
		MissionsController missions = MissionsController.instance;
		// Completing the third mission of the second group swaps in a new one; the restarted menu
		// must show the same ids in the same order.
		missions.CompleteMission(missions.missionsGroups[1].missions[2]);
		string[] shown = missions.curMissions.Select(m => m.id).ToArray();
		Launch();
		Assert.Equal(shown, MissionsController.instance.curMissions.Select(m => m.id));
	}

	[Fact]
	public void Discount_HalvesWhatTheShopsShowAndCharge()
	{
		Launch(true, ("coins", 1000));
		// The discount purchase halves prices. The magnet level shows 250 and charges it (1000 to
		// 750), a starter costs 150 (750 to 600), and after a restart the candy starter shows 250.
		GoogleIABManager.RaisePurchaseSucceeded("zr_everlast_discount");
		Run("tap Shop;tap Shop1");
		Assert.Equal("250", Digits("Cost_magnit"));
		Run("tap Improve_magnit;tap ConfirmImprove");
		Assert.Equal(750, Coins);
		Run("tap Back;tap Shop;tap Shop2;tap Starter_fastStart;tap ConfirmStarter");
		Assert.Equal(600, Coins);
		Launch();
		Run("tap Shop;tap Shop2");
		Assert.Equal("250", Digits("Cost_candy_x2"));
	}

	[Fact]
	public void PowerUpLevels_AreSavedAndTheTopLevelHasNoPrice()
	{
		// From level 3 the shield upgrade costs 4000 (5000 to 1000). Level 4 is the top, with no
		// price, a 13 sec label and no upgrade popup.
		Launch(true, ("coins", 5000), ("curShieldLevel", 3));
		Run("tap Shop;tap Shop1;tap Improve_shield;tap ConfirmImprove");
		Assert.Equal(1000, Coins);
		Launch();
		Run("tap Shop;tap Shop1");
		Assert.Equal(4, Model.powerUps.curShieldLevel);
		Assert.True(Active("MaxLevel_shield") && !Active("Cost_shield"));
		Assert.Equal("13 sec", Get<UnityEngine.UI.Text>("Level_shield").text);
		Run("tap Improve_shield");
		Assert.False(Active("ImprovePopup"));
	}

	[Fact]
	public void Starters_ABoughtOneIsUsedUpWhileAnEverlastingOneStays()
	{
		Launch(true, ("coins", 1000));
		// The bought anti-trap starter survives a restart unused and is spent by a run that ends
		// in game over with no lives; the everlasting second chance stays active.
		GoogleIABManager.RaisePurchaseSucceeded("zr_everlast_secondchance");
		Run("tap Shop;tap Shop2;tap Starter_antiTrap;tap ConfirmStarter;tap Back");
		Assert.True(Model.startBoosts.AntiTrap.isActivated);
		Launch(true, ("lifes", 0));
		Assert.True(Model.startBoosts.AntiTrap.isActivated && Model.startBoosts.SecondChance.isActivated);
		StartRun();
		Spawn("Wall");
		Run("wait 3");
		Spawn("Wall");
		Run("wait 8");
		Assert.True(Active("GameOverPopup"));
		Launch();
		Assert.False(Model.startBoosts.AntiTrap.isActivated);
		Assert.True(Model.startBoosts.SecondChance.isActivated);
	}

	[Fact]
	public void Premium_BoughtSurvivesARestartWithoutAds()
	{
		Launch();
		Run("tap Premium;tap zr_no_ads;wait 0.1");
		Assert.True(Active("Buy_zr_no_ads"));
		// The premium purchase is kept across a restart: no banner, and no forced interstitial
		// even after 400 seconds.
		GoogleIABManager.RaisePurchaseSucceeded("zr_no_ads");
		Run("wait 1");
		Assert.True(Active("Owned_zr_no_ads"));
		Launch();
		Run("wait 2");
		Assert.True(AdmobManager.instance.isPremium);
		Assert.False(AdMobAndroid.bannerVisible);
		Run("wait 400");
		AdmobManager.instance.ShowInterstital(true);
		Assert.Equal(0, AdMobAndroid.interstitialsShown);
	}

	[Fact]
	public void Interstitials_StartFromTheSecondLaunchWithAShorterGap()
	{
		// No interstitial shows on the first launch. From the second launch one shows at once, and
		// another is allowed 245 seconds later, sooner than the 301 seconds waited in JobTests.
		Launch();
		Run("wait 0.2");
		Assert.Equal(0, AdMobAndroid.interstitialsShown);
		Launch();
		Run("wait 0.2");
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		Run("wait 245");
		AdmobManager.instance.ShowInterstital();
		Assert.Equal(2, AdMobAndroid.interstitialsShown);
	}

	[Fact]
	public void Languages_OthersFallBackToEnglishAndSpanishSharesInEnglish()
	{
		// An unsupported language gets English text and sprites; Spanish gets its own shop names
		// but the English share message.
		Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "French");
		Launch();
		Assert.Equal("PLAY", Get<UnityEngine.UI.Text>("PlayLabel").text);
		Assert.Equal("logo_en", Get<SpriteRenderer>("Logo").sprite.name);
		Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", "Spanish");
		Launch();
		Run("tap Shop;tap Shop2");
		Assert.Equal("Inicio rápido", Get<UnityEngine.UI.Text>("Name_fastStart").text);
		Run("tap Back;tap Share;wait 0.1");
		Assert.Contains(log, l => l.Contains("I just smashed"));
	}
}
