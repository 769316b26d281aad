/*
 * Counts jump events for the lifetime of this component and reports count / amountInt as result.
 */
using UnityEngine;

public class MissionJumpByRun : MissionGO {
	
	private int jumpSumm;
	
	void OnEnable () {
		MissionsEventManager.OnJump += AddResult;
	}
	
	void OnDisable () {
		MissionsEventManager.OnJump -= AddResult;
	}

	void AddResult () {
		jumpSumm ++;
		result = (float)jumpSumm / (float)missionPrefs._params.amountInt;
	}
}
