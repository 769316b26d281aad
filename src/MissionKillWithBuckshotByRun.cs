/*
 * Counts collect events whose type matches the mission's bonusType, rather than a separate kill
 * event, and reports count / amountInt as result.
 */
using UnityEngine;

public class MissionKillWithBuckshotByRun : MissionGO {
	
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
