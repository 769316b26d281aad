/*
 * Each test launches the game, starts a run, then steps time with scripted commands such as wait,
 * press and tap. It spawns named objects into the road and asserts on the game state that results.
 * Helpers inherited from GameTest do the stepping and spawning. The tests cover the speed cap,
 * obstacles and traps, the chasing hands, each power-up, and the revive popup.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules of the road, the power-ups and the crash that the run jobs rest on.</summary>
public class RunRuleTests : GameTest
{
	[Fact]
	public void Speed_IsCappedButFastStartRunsPastTheCapUnhurt()
	{
		Launch();
		StartRun();
		// The cap is lowered so that 1.5 s of acceleration is enough to reach it, and the speed
		// must then sit exactly on it.
		Game.maxSpeed = 0.8f;
		Run("wait 1.5");
		Assert.Equal(Game.maxSpeed, Game.world.speed);
		Game.ActivateFastStart();
		Run("wait 0.5");
		// Fast start must push the speed more than 2 past the cap, and a wall hit during it must
		// not end the run.
		Assert.True(Game.world.speed > Game.maxSpeed + 2);
		Spawn("Wall");
		Run("wait 0.1");
		Assert.False(Game.player.isDone);
		Run("wait 5");
		// Once fast start is over, the speed settles back to exactly the cap.
		Assert.Equal(Game.maxSpeed, Game.world.speed);
	}

	[Fact]
	public void Obstacles_LowBarrierIsJumpedTrapSlowsUnlessAntiTrapAndCounts()
	{
		Launch();
		StartRun();
		int traps = 0;
		MissionsEventManager.OnTrap += () => traps++;
		Run("wait 3;press 0;release");
		Spawn("LowBarrier", 0.3f);
		Run("wait 0.1");
		Assert.False(Game.player.isDone);
		float eased = Game._startSpped;
		Spawn("Trap");
		Run("wait 0.05");
		// A trap must cut _startSpped by more than a factor of 1.4, so from 1.4 it must drop below
		// 1.0.
		Assert.True(Game._startSpped < eased / 1.4f);
		Model.startBoosts.AntiTrap.isActivated = true;
		eased = Game._startSpped;
		Spawn("Trap");
		Run("wait 0.05");
		// With AntiTrap on, the speed may not fall, yet OnTrap still fires, which brings the count
		// to 2.
		Assert.True(Game._startSpped >= eased);
		Assert.Equal(2, traps);
		Run("wait 1");
		Spawn("LowBarrier");
		Run("wait 0.1");
		// A low barrier that meets no press ends the run.
		Assert.True(Game.player.isDone);
	}

	[Fact]
	public void Hands_CreepUpWhenTheRunSlowsAndCatchThePlayer()
	{
		Launch(true, ("lifes", 0));
		StartRun();
		Game.ActivateShield();
		Game.angryHands.transform.position = Game.player.transform.position + Vector3.down;
		Run("wait 0.1");
		// While the shield is up, the hands are held at their start height, to one decimal place.
		Assert.Equal(Game.angryHands.startPoint.position.y, Game.angryHands.transform.position.y, 1);
		Game.shieldController.Deactivate();
		Run("wait 3");
		float y = Game.angryHands.transform.position.y;
		// Up to six traps, half a second apart, slow the run until the player and world are done;
		// the hands must end higher than after the shield ended.
		for (int i = 0; i < 6 && !Game.player.isDone; i++)
		{
			Spawn("Trap");
			Run("wait 0.5");
		}
		Assert.True(Game.player.isDone && Game.world.isDone);
		Assert.True(Game.angryHands.transform.position.y > y);
	}

	[Fact]
	public void Magnet_PullsCandiesInUntilItsLevelTimeEnds()
	{
		Launch();
		StartRun();
		Game.ActivateMagnite();
		Spawn("coins", 2, 1.5f);
		Run("wait 0.8");
		Assert.Equal("1", Digits("Candies"));
		Run("wait 5");
		Assert.False(Game.magnitController.isActive);
	}

	[Fact]
	public void Shield_DestroysWhatItTouchesAndBlinksBeforeItEnds()
	{
		Launch();
		StartRun();
		Game.ActivateShield();
		GameObject wall = Spawn("Wall", 0.8f);
		GameObject zombie = Spawn("zombie", 0.8f, 1);
		Run("wait 0.1");
		// Unity's overloaded == reports destroyed objects as null, so this checks that both were
		// destroyed.
		Assert.True(wall == null && zombie == null);
		Assert.False(Game.player.isDone);
		Assert.True(Active("ExplosionFX(Clone)") && Camera.main.transform.position.x + Camera.main.transform.position.y != 0);
		Run("wait 2.5");
		// At about 2.6 s the shield animator must be in its "end" state, and by 5.1 s the shield
		// is off and hidden.
		Assert.Equal("end", Game.shieldController.immortalShield.GetComponent<Animator>().currentState);
		Run("wait 2.5");
		Assert.False(Game.shieldController.isActive || Game.shieldController.immortalShield.activeSelf);
	}

	[Fact]
	public void CandyRain_DropsCandiesOntoTheRoadWhileActive()
	{
		Launch();
		StartRun();
		Game.ActivateRain();
		Run("wait 1");
		int dropped = 0;
		foreach (BgBlock block in Game.world.blocksOnscreen)
			dropped += block.bonusesOnMap.Count;
		Assert.True(dropped > 0);
		Run("wait 5");
		Assert.False(Game.rainCoinsontroller.isActive);
	}

	[Fact]
	public void DoubleGun_ShootsZombiesAheadAndReportsEachKill()
	{
		Launch();
		StartRun();
		List<Bonus.BonusType> collected = new List<Bonus.BonusType>();
		MissionsEventManager.OnCollect += collected.Add;
		GameObject near = Spawn("zombie", 4);
		GameObject far = Spawn("zombie", 6);
		Game.ActivateDoubleGun();
		Run("wait 1.5");
		Assert.True(near == null && far == null);
		// Each kill is reported through OnCollect with the zombie type, so two kills give exactly
		// two entries.
		Assert.Equal(2, collected.FindAll(t => t == Bonus.BonusType.zombie).Count);
		Assert.False(Game.player.isDone);
	}

	[Fact]
	public void SecondChance_TakesOneCrashWithABlink()
	{
		Launch();
		StartRun();
		Game.ActivateSecondChanse();
		Spawn("zombie");
		Run("wait 0.1");
		Assert.False(Game.player.isDone);
		bool blinked = false;
		// The loop's increment runs a 0.034 s wait after each check, which takes five samples; any
		// nonzero z counts as a blink.
		for (int i = 0; i < 5; i++, Run("wait 0.034"))
			blinked |= Game.player.animConteiner.transform.position.z != 0;
		Assert.True(blinked);
		Run("wait 3");
		Assert.False(Game.secondLifeController.isActive);
		Spawn("Wall");
		Run("wait 0.1");
		Assert.True(Game.player.isDone);
	}

	[Fact]
	public void Revive_PriceRisesAndAnUnaffordableOneEndsTheRunAtOnce()
	{
		Launch(true, ("lifes", 2));
		StartRun();
		Spawn("Wall");
		// Reviving with 2 lives leaves 1, so the second crash cannot pay the raised price and goes
		// straight to game over.
		Run("wait 2.2;tap Revive;wait 3");
		Assert.Equal(1, Model.LifesAmount);
		Spawn("Wall");
		Run("wait 2.2");
		Assert.False(Active("RevivePopup"));
		Assert.True(Active("GameOverPopup"));
	}

	[Fact]
	public void Revive_CountdownEndsTheRunAfterFourSeconds()
	{
		Launch(true, ("lifes", 3));
		StartRun();
		Spawn("Wall");
		// The popup is still up at 5.7 s and gone by 6.7 s, and lives stay at 3 because no revive
		// was bought.
		Run("wait 2.2;wait 3.5");
		Assert.True(Active("RevivePopup"));
		Run("wait 1");
		Assert.False(Active("RevivePopup"));
		Assert.True(Active("GameOverPopup"));
		Assert.Equal(3, Model.LifesAmount);
	}
}
