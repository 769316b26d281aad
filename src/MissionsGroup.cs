/*
 * Serializable mission data. A group is an ordered list of missions with a saved position, and
 * each mission holds localized texts, a type and its parameters. Templates map a mission type to
 * the prefab that tracks it.
 */
using UnityEngine;

[System.Serializable]
public class MissionsGroup
{
    public string name_id;
    public Mission[] missions;

    /// <summary>
    /// Set once curMissionIndex reaches missions.Length, on completion or on load.
    /// </summary>
    public bool isFinished;
    /// <summary>
    /// Индекс текущей Mission [из массива missions]
    /// </summary>
    public int curMissionIndex;

    /// <summary>
    /// NONE marks that no group is held back in MissionsController, and it is the default for a
    /// group's type.
    /// </summary>
    public enum Type {GROUP_1, GROUP_2, GROUP_3, GROUP_4, NONE};
    public Type type = Type.NONE;
}

/// <summary>
/// Not marked Serializable, so Unity leaves this back link out of saved data;
/// MissionsController.Init fills it at runtime.
/// </summary>
public class MissionsGroupBridge {
	public MissionsGroup group;
}

[System.Serializable]
public class Mission {
	public enum Type {
		RUN_N_METERS,
		COLLECT_BONUSES, 
		JUMP_N_TIMES, 
		RUN_BY_TRAP_N_TIMES, 
		RUN_N_METERS_WITHOUT_POWERUPS, 
		GET_N_COINS_BY_MAGNIT, 
		USE_STARTER_AND_RUN_N_METERS, 
		USE_STARTER_N_TIME_GLOBALY, 
		BEAT_SELF_BEST_N_TIMES_1_BY_1, 
		REVIVE_N_TIMES,
		COLLECT_COINS,
		KILL_N_WITH_BUCKSHOT
	}

	public string en_text;
	public string ru_text;
	public string sp_text;

	/// <summary>
	/// Overwritten by MissionsController.Init with the type name plus a running index.
	/// </summary>
	[HideInInspector]  public string id = "Mission";

	public Type type;

	public MissionsGroupBridge groupBridge;

	public MissionAllParamsPrefs _params;
}

[System.Serializable]
public class MissionAllParamsPrefs {
	public Bonus.BonusType bonusType = Bonus.BonusType.NONE;
	/// <summary>
	/// The divisor for every tracker's result; zero gives infinite or NaN progress.
	/// </summary>
	public int amountInt;
	public int prizeCoins;
	public bool isGlobal;
	public float valueFloat;
	public int prizeLifes;
}

[System.Serializable]
public class MissionPrefabTemplates {
	public Mission.Type type;
	public GameObject templatePrefab;
}
