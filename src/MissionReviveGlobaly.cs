/*
 * Counts revives across sessions in PlayerPrefs under a key built from the mission id. Init reads
 * the stored count on start, each revive event raises it, and result is count / amountInt.
 */
using UnityEngine;

public class MissionReviveGlobaly : MissionGO {
	
	void Start () {
		Init();
	}
	
	void Init () {
		print ("get key CollectGlobally_Revive" + missionPrefs.id);
		string key = "CollectGlobally_Revive" + missionPrefs.id;
		if (!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key, 0);
		}

		print (key + " " + PlayerPrefs.GetInt(key));
		result = (float)PlayerPrefs.GetInt(key) / (float)missionPrefs._params.amountInt;
	}
	
	void OnEnable () {
		MissionsEventManager.OnRevive += AddResult;
	}
	
	void OnDisable () {
		MissionsEventManager.OnRevive -= AddResult;
	}
	
	void AddResult () {
		string key = "CollectGlobally_Revive" + missionPrefs.id;
		// A missing key means this revive is the first, so the count starts at 1.
		if (!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key, 1);
		} else {
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);	
		}
		
		result = (float)PlayerPrefs.GetInt(key) / (float)missionPrefs._params.amountInt;
	}
}
