/*
 * Tracks a persistent streak of runs whose score beats the score saved from the last beating run.
 * The streak count and that score live in PlayerPrefs under keys built from the mission id, and
 * result is the streak divided by amountInt.
 */
using UnityEngine;

public class MissionBeatYourBestGlobaly : MissionGO {

	void Start () {
		print ("get key CollectGlobally_BeatScore" + missionPrefs.id);
		string key = "CollectGlobally_BeatScore" + missionPrefs.id;
		if (!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key, 0);
		}
		
		print (PlayerPrefs.GetInt(key));
		result = (float)PlayerPrefs.GetInt(key) / (float)missionPrefs._params.amountInt;

		if(!PlayerPrefs.HasKey("PrevScoreMissionID" + missionPrefs.id)) {
			PlayerPrefs.SetInt("PrevScoreMissionID"	+ missionPrefs.id, 0);
		}
	}

	void OnEnable () {
		MissionsEventManager.OnCompleteRun += AddResult;
	}

	void OnDisable () {
		MissionsEventManager.OnCompleteRun -= AddResult;
	}


	void AddResult () {
		// Example: with 100 saved, a score of 150 raises the streak and saves 150; a next score of
		// 120 resets the streak to 0 and keeps 150 as the mark.
		if(PlayerPrefs.GetInt("PrevScoreMissionID" + missionPrefs.id) < GameController.instance.Score) {
			string key = "CollectGlobally_BeatScore" + missionPrefs.id;
			if (!PlayerPrefs.HasKey(key)) {
				PlayerPrefs.SetInt(key, 0);
			} else {
				PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);	
			}
			
			result = (float)PlayerPrefs.GetInt(key) / (float)missionPrefs._params.amountInt;
			PlayerPrefs.SetInt("PrevScoreMissionID" + missionPrefs.id, 
			                   GameController.instance.Score);
		} else {
			string key = "CollectGlobally_BeatScore" + missionPrefs.id;
			PlayerPrefs.SetInt(key, 0);
			result = 0;
		}
	}
}
