/*
 * Counts collected bonuses of the mission's bonusType in a counter that lives only as long as this
 * component, reporting count / amountInt as result.
 */
using UnityEngine;

public class MissionCollectByRun : MissionGO {
	
	private int summ;

	void OnEnable () {
		MissionsEventManager.OnCollect += AddResult;
	}
	
	void OnDisable () {
		MissionsEventManager.OnCollect -= AddResult;
	}

	void AddResult (Bonus.BonusType getType) {
		if(getType == missionPrefs._params.bonusType) {
			summ ++;
			result = (float)summ / (float)missionPrefs._params.amountInt;
		}
	}
}
