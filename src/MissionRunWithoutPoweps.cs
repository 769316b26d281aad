/*
 * Measures the distance run since the last power-up pickup. Each magnet, candy rain, shield or
 * candy x2 pickup moves mettersOffset to the current distance, and result is twice the distance
 * since then over amountInt.
 */
using UnityEngine;

public class MissionRunWithoutPoweps : MissionGO {

	private float mettersOffset;
	private bool isComplete;

	void OnEnable () {
		MissionsEventManager.OnCollect += ResetResult;
		MissionsEventManager.OnCompleteRun += CheckResult;
	}
	
	void OnDisable () {
		MissionsEventManager.OnCollect -= ResetResult;
		MissionsEventManager.OnCompleteRun -= CheckResult;
	}
	
	void ResetResult (Bonus.BonusType getType) {
		if(isComplete) {
			return;
		}
		// Once the goal is met at any collect, result is fixed and isComplete stops later
		// power-ups from moving the offset; e.g. amountInt 500, offset 100 and distance 360 give
		// (260*2)/500 = 1.04.
		if(((GameController.instance.world.distance  - mettersOffset) * 2f) / (float)missionPrefs._params.amountInt >= 1) {
			CheckResult();
			isComplete = true;
			return;
		}
		if(IsPowerUp(getType)) {
			mettersOffset = GameController.instance.world.distance;
		}
	}
	
	void CheckResult () {
		result = ((GameController.instance.world.distance  - mettersOffset) * 2f) / (float)missionPrefs._params.amountInt;
	}
	
	bool IsPowerUp (Bonus.BonusType getType) {
		if (getType == Bonus.BonusType.magnit ||
		    getType == Bonus.BonusType.candy_rain ||
		    getType == Bonus.BonusType.shield ||
		    getType == Bonus.BonusType.candy_x2) {
			return true;
		} else {
			return false;
		}
	}
}
