/*
 * At the end of each run, sets result to the run's score divided by amountInt, e.g. score 300
 * against amountInt 600 gives 0.5.
 */
using UnityEngine;

public class MissionCollectCoinsByRun : MissionGO {

	void Start () {
	}

	void OnEnable () {
		MissionsEventManager.OnCompleteRun += ChechResult;
	}
	
	void OnDisable () {
		MissionsEventManager.OnCompleteRun -= ChechResult;
	}
	
	void ChechResult () {
		result = (float)GameController.instance.Score / (float)missionPrefs._params.amountInt;
	}
}
