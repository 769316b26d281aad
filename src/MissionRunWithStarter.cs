/*
 * Scores a run's distance only if a starter bonus, secondChanse or antiTrap, was collected during
 * it; the flag is set on collect and checked at run end.
 */
using UnityEngine;

public class MissionRunWithStarter : MissionGO {
	
	private bool isWasUsedStarter;
	
	void OnEnable () {
		MissionsEventManager.OnCollect += ResetResult;
		MissionsEventManager.OnCompleteRun += CheckResult;
	}
	
	void OnDisable () {
		MissionsEventManager.OnCollect -= ResetResult;
		MissionsEventManager.OnCompleteRun -= CheckResult;
	}
	
	void ResetResult (Bonus.BonusType getType) {
		if(IsStarteronus(getType)) {
			isWasUsedStarter = true;
		}
	}
	
	void CheckResult () {
		// Without a starter, result is left as it was.
		if(isWasUsedStarter) {
			result = ((GameController.instance.world.distance * 2f) / (float)missionPrefs._params.amountInt);
		}
	}
	
	bool IsStarteronus (Bonus.BonusType getType) {
		if(getType == Bonus.BonusType.secondChanse||
		   getType == Bonus.BonusType.antiTrap) {
			return true;
		}
		return false;
	}
}
