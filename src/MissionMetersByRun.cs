/*
 * At the end of a run, sets result to twice the world distance over amountInt, e.g. distance 250
 * with amountInt 1000 gives 0.5.
 */
using UnityEngine;

public class MissionMetersByRun : MissionGO {

	void Start () {

	}

	void OnEnable () {
		MissionsEventManager.OnCompleteRun += ChechResult;
	}
	
	void OnDisable () {
		MissionsEventManager.OnCompleteRun -= ChechResult;
	}
	
	void ChechResult () {
		result = ((GameController.instance.world.distance * 2f) / (float)missionPrefs._params.amountInt);
	}
}
