/*
 * Counts trap events for the lifetime of this component, reporting count / amountInt as result.
 */
using UnityEngine;

public class MissionRunAcrosTrapByRun : MissionGO {
	
	private int summ;
	
	void OnEnable () {
		MissionsEventManager.OnTrap += AddResult;
	}
	
	void OnDisable () {
		MissionsEventManager.OnTrap -= AddResult;
	}
	
	void AddResult () {
		summ ++;
		result = (float)summ / (float)missionPrefs._params.amountInt;
	}
}
