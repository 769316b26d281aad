/*
 * Counts collected bonuses of the configured bonusType in PlayerPrefs under "CollectGlobally_"
 * plus the mission id, so progress survives restarts; result is the stored count divided by
 * amountInt.
 */
using UnityEngine;

public class MissionCollectGlobaly : MissionGO {

	void Start () {
		string key = "CollectGlobally_" + missionPrefs.id;
		if (!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key, 0);
		}

		result = (float)PlayerPrefs.GetInt(key) / (float)missionPrefs._params.amountInt;
	}

	void OnEnable () {
		MissionsEventManager.OnCollect += AddResult;
	}
	
	void OnDisable () {
		MissionsEventManager.OnCollect -= AddResult;
	}
	
	void AddResult (Bonus.BonusType getType) {
		if(getType == missionPrefs._params.bonusType) {
			string key = "CollectGlobally_" + missionPrefs.id;
			// A missing key here means this is the first counted bonus, so the count starts at 1.
			if (!PlayerPrefs.HasKey(key)) {
				PlayerPrefs.SetInt(key, 1);
			} else {
				PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);	
			}

			result = (float)PlayerPrefs.GetInt(key) / (float)missionPrefs._params.amountInt;
		}
	}
}
