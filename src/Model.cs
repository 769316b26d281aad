/*
 * Awake sets the shared instance and restores starter flags, everlasting purchases and power-up
 * levels from PlayerPrefs. Coin, life and best totals are read from PlayerPrefs on every access
 * and written straight back on change.
 */
using UnityEngine;

/// <summary>
/// Saved totals (coins, lives, best metres), starters, power-up levels and the road locations.
/// </summary>
public class Model : MonoBehaviour {

	/// <summary>
	/// These names double as PlayerPrefs keys via ToString; Awake only checks whether such a key
	/// exists, not its value.
	/// </summary>
	public enum purchaseIDs {zr_expendebles_softcurrency1, zr_expendebles_softcurrency2, zr_expendebles_softcurrency3,
		zr_expendebles_hearts1, zr_expendebles_hearts2, zr_expendebles_hearts3,
		zr_everlast_discount, zr_no_ads, zr_everlast_secondchance, zr_everlast_doubleearn}

	public static Model instance;

	public float defTimeScale = 1;

	// Revive price in lives; the first revive costs the first entry, later ones past the end the last.
	public int[] reviveCosts = {1, 2, 3, 5, 8};

	/// <summary>
	/// Only these costs survive start-up, because Awake overwrites every isActivated from the saved
	/// flags.
	/// </summary>
	public BoostsSet startBoosts = new BoostsSet {
		FastStart = new BoostItem {cost = 300},
		CandyX2 = new BoostItem {cost = 500},
		SecondChance = new BoostItem {cost = 700},
		AntiTrap = new BoostItem {cost = 1000}};

	// The everlasting ones, bought in-app.
	public BoostsSet strongBoosts = new BoostsSet();

	public PowerUpsLevels powerUps = new PowerUpsLevels();

	public WorldLocation[] locations;

	/// <summary>
	/// PlayerPrefs.GetInt gives 0 for a missing key, so a first run starts with 0 coins, 0 lives
	/// and a best of 0.
	/// </summary>
	public int CoinsAmount {get {return PlayerPrefs.GetInt("coins");}}
	public int LifesAmount {get {return PlayerPrefs.GetInt("lifes");}}
	public int BestMeters {get {return PlayerPrefs.GetInt("bestMeters");}}

	void Awake () {
		instance = this;

		// A purchase counts as owned for good when its key is present. strongBoosts.FastStart and
		// AntiTrap are not loaded here and keep false.
		strongBoosts.SecondChance.isActivated = PlayerPrefs.HasKey(purchaseIDs.zr_everlast_secondchance.ToString());
		strongBoosts.CandyX2.isActivated = PlayerPrefs.HasKey(purchaseIDs.zr_everlast_doubleearn.ToString());

		// A starter is on if saved as 1 or owned for good; e.g. with no starter key but the
		// doubleearn key present, CandyX2 is still on.
		startBoosts.FastStart.isActivated = PlayerPrefs.GetInt("starter_FastStart") == 1 || strongBoosts.FastStart.isActivated;
		startBoosts.CandyX2.isActivated = PlayerPrefs.GetInt("starter_CandyX2") == 1 || strongBoosts.CandyX2.isActivated;
		startBoosts.SecondChance.isActivated = PlayerPrefs.GetInt("starter_SecondChance") == 1 || strongBoosts.SecondChance.isActivated;
		startBoosts.AntiTrap.isActivated = PlayerPrefs.GetInt("starter_AntiTrap") == 1 || strongBoosts.AntiTrap.isActivated;

		powerUps.curMagnitLevel = PlayerPrefs.GetInt("curMagnitLevel");
		powerUps.curShieldLevel = PlayerPrefs.GetInt("curShieldLevel");
		powerUps.curRainLevel = PlayerPrefs.GetInt("curRainLevel");
		powerUps.curSuperCoinLevel = PlayerPrefs.GetInt("curSuperCoinLevel");
		powerUps.curDoubleGunLevel = PlayerPrefs.GetInt("curDoubleGunLevel");
	}

	public void AddCoins (int n) {
		// n is added as given, so a negative n also lowers the balance.
		PlayerPrefs.SetInt("coins", CoinsAmount + n);
		DrawTotals();
	}

	/// <summary>
	/// When the balance is short, this returns false and opens the no-gold popup, leaving the
	/// balance untouched; e.g. with 300 coins, n = 500 fails, while n = 300 succeeds and leaves 0.
	/// </summary>
	public bool SpentCoins (int n) {
		if(CoinsAmount >= n){
			PlayerPrefs.SetInt("coins", CoinsAmount - n);
			DrawTotals();
			return true;
		}
		UIController.instance.OnOpenNoGoldPopup();
		return false;
	}

	public void AddLifes (int n) {
		PlayerPrefs.SetInt("lifes", LifesAmount + n);
		DrawTotals();
	}

	public void SpentLifes (int n) {
		PlayerPrefs.SetInt("lifes", LifesAmount - n);
		DrawTotals();
	}

	// The main menu's totals follow the wallet and the lives.
	void DrawTotals () {
		UIController.instance.totalAmountTF.DrawDigits(CoinsAmount.ToString());
		UIController.instance.totalLifesTF.DrawDigits(LifesAmount.ToString());
	}

	public void SetBestMetres (int meters) {
		PlayerPrefs.SetInt("bestMeters", meters);
	}

	public int GetReiveCost (int counter) {
		// counter 1 gives index 0 and costs 1 life; counter 7 clamps to index 4 and costs 8;
		// counter 0 or less also costs 1.
		return reviveCosts[Mathf.Clamp(counter - 1, 0, reviveCosts.Length - 1)];
	}

	public void SaveStarterBoostsState () {
		PlayerPrefs.SetInt("starter_FastStart", startBoosts.FastStart.isActivated ? 1 : 0);
		PlayerPrefs.SetInt("starter_CandyX2", startBoosts.CandyX2.isActivated ? 1 : 0);
		PlayerPrefs.SetInt("starter_SecondChance", startBoosts.SecondChance.isActivated ? 1 : 0);
		PlayerPrefs.SetInt("starter_AntiTrap", startBoosts.AntiTrap.isActivated ? 1 : 0);
	}

	// A bought starter lasts one run; an everlasting one stays.
	public void ResetStartersStates () {
		startBoosts.FastStart.isActivated = strongBoosts.FastStart.isActivated;
		startBoosts.CandyX2.isActivated = strongBoosts.CandyX2.isActivated;
		startBoosts.SecondChance.isActivated = strongBoosts.SecondChance.isActivated;
		startBoosts.AntiTrap.isActivated = strongBoosts.AntiTrap.isActivated;
		SaveStarterBoostsState();
	}

	int RaiseLevel (string key, int level) {
		// The level is capped at 4, the last index of the five-entry tables, so a call at level 4
		// saves 4 again.
		level = Mathf.Min(4, level + 1);
		PlayerPrefs.SetInt(key, level);
		return level;
	}

	public void ImproveMagnitLevel () {
		powerUps.curMagnitLevel = RaiseLevel("curMagnitLevel", powerUps.curMagnitLevel);
	}

	public void ImproveShieldLevel () {
		powerUps.curShieldLevel = RaiseLevel("curShieldLevel", powerUps.curShieldLevel);
	}

	public void ImproveRainLevel () {
		powerUps.curRainLevel = RaiseLevel("curRainLevel", powerUps.curRainLevel);
	}

	public void ImproveSuperCoinLevel () {
		powerUps.curSuperCoinLevel = RaiseLevel("curSuperCoinLevel", powerUps.curSuperCoinLevel);
	}

	public void ImproveDoubleGunLevel () {
		powerUps.curDoubleGunLevel = RaiseLevel("curDoubleGunLevel", powerUps.curDoubleGunLevel);
	}

	WorldLocation GetLocation (WorldLocation.LocationType type) {
		foreach (WorldLocation location in locations) {
			if(location.type == type){
				return location;
			}
		}
		// When nothing matches, this logs and returns null, and the three public lookups below
		// then dereference it.
		Debug.LogError("location not found " + type);
		return null;
	}

	public WorldLocation.LocationType GetNextPart (WorldLocation.LocationType type) {
		return GetLocation(type).nextLocation;
	}

	public BgBlock GetRandomPart (WorldLocation.LocationType type) {
		BgBlock[] parts = GetLocation(type).parts;
		// The int overload of Random.Range excludes the upper bound, so every index from 0 to
		// Length - 1 can be picked.
		return parts[Random.Range(0, parts.Length)];
	}

	public float GetDistanceLife (WorldLocation.LocationType type) {
		return GetLocation(type).lifeDistance;
	}
}

/// <summary>
/// isActivated is the run-time on/off state; cost is set only for the starters.
/// </summary>
[System.Serializable]
public class BoostItem {
	public bool isActivated;
	public int cost;
}

/// <summary>
/// Both sets have the same four slots, so ResetStartersStates copies them one to one.
/// </summary>
[System.Serializable]
public class BoostsSet {
	public BoostItem FastStart = new BoostItem();
	public BoostItem CandyX2 = new BoostItem();
	public BoostItem SecondChance = new BoostItem();
	public BoostItem AntiTrap = new BoostItem();
}

/// <summary>
/// Levels 0..4; entry 0 of each table is the base level, never bought.
/// </summary>
[System.Serializable]
public class PowerUpsLevels {
	public int curMagnitLevel;
	public int curShieldLevel;
	public int curRainLevel;
	public int curSuperCoinLevel;
	public int curDoubleGunLevel;

	public int[] magnitLevelsCost = {0, 500, 1000, 2000, 4000};
	public int[] shieldLevelsCost = {0, 500, 1000, 2000, 4000};
	public int[] rainLevelsCost = {0, 500, 1000, 2000, 4000};
	public int[] superCoinLevelsCost = {0, 500, 1000, 2000, 4000};
	public int[] doubleGunLevelsCost = {0, 500, 1000, 2000, 4000};

	/// <summary>
	/// Effect seconds per level; e.g. rain at level 2 lasts 9 s in RainCoinsController.
	/// </summary>
	public float[] magnitLevelsSec = {5, 7, 9, 11, 13};
	public float[] shieldLevelsSec = {5, 7, 9, 11, 13};
	public float[] rainLevelsSec = {5, 7, 9, 11, 13};
	// The super coin's value per level.
	public float[] superCoinLevelsSec = {10, 15, 20, 25, 30};
	/// <summary>
	/// Shots per pick-up; DoubleGunController refills shotsLeft from this, e.g. 5 at level 2.
	/// </summary>
	public int[] doubleGunLevelsAmount = {3, 4, 5, 6, 8};
}
