/*
 * Manages mission progression. Missions sit in groups, each group exposes the mission at its
 * curMissionIndex, and one group may be held back as unusedGroup. Init assigns ids and group
 * links, then builds curMissions from the active groups. InitCurentMissions turns that list into
 * tracker objects from type templates. CompleteMission advances the group, may swap it with the
 * held-back group, replaces the finished mission and saves the indices to PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionsController : MonoBehaviour {

	public bool EditorActionRefillText;

	public MissionsGroup[] missionsGroups;

	[HideInInspector] public MissionsGroup.Type unusedGroup;

	public List <Mission> curMissions;

	public MissionPrefabTemplates [] templatePrefabs;

	public List<MissionGO> missionsInProgress;

	public static MissionsController instance;

	void Awake () {
		instance = this;
	}

	void Start () {
		Init();
	}

	void Init () {
		LoadCompletedMissions();
		curMissions = new List<Mission>();

		int index = 0;
		foreach (MissionsGroup curGroup in missionsGroups) {
			foreach(Mission curMission in curGroup.missions) {
				curMission.groupBridge = new MissionsGroupBridge();
				curMission.groupBridge.group = curGroup;
				// Ids join the type name with a running index over all groups, e.g.
				// "JUMP_N_TIMES3". They therefore depend on the inspector order of groups and
				// missions, and they key the global missions' PlayerPrefs entries.
				curMission.id = curMission.type.ToString() + index.ToString();
				index ++;
			}
		}

		foreach(MissionsGroup curGroup in missionsGroups) {
			// Groups already past their last mission are skipped.
			if(curGroup.type != unusedGroup && curGroup.curMissionIndex < curGroup.missions.Length) {
				curMissions.Add(curGroup.missions[curGroup.curMissionIndex]);
			}
		}
		InitCurentMissions();
	}

	public bool IsHasCompletedMissions () {
		foreach(MissionGO curMission in instance.missionsInProgress) {
			if(curMission.result >= 1) {
				return true;
			}
		}
		return false;
	}

	public void CompleteMission (Mission mission) {
		MissionsGroup curroupsPrefs = mission.groupBridge.group;
		curroupsPrefs.curMissionIndex ++;
		// Marked finished once the index passes the last mission, as LoadCompletedMissions does.
		if(curroupsPrefs.curMissionIndex >= curroupsPrefs.missions.Length) {
			curroupsPrefs.isFinished = true;
		} else {

		}
		// Range(0, 100) yields 0 to 99, so this is true for 51 to 99, 49 chances in 100; when
		// true, the same group is kept.
		bool isChanceForSwitchTowards = 50 < Random.Range(0, 100);
		bool isForceChangeTwards = false;
		if(curroupsPrefs.isFinished) {
			print("isOwerUp");
			isChanceForSwitchTowards = false;
			isForceChangeTwards = true;
		}
		// The swap sets the completed mission's group aside as unusedGroup and takes the next
		// mission from the group that was held back.
		if(!isChanceForSwitchTowards && unusedGroup != MissionsGroup.Type.NONE) {
			foreach (MissionsGroup curGroup in missionsGroups) {
				if(curGroup.type == unusedGroup) {
					MissionsGroup.Type storedType = curroupsPrefs.type;
					curroupsPrefs = curGroup;
					unusedGroup = storedType;
					break;
				}
				Debug.LogWarning("group not found");
			}
			// A finished group is not parked as unusedGroup; NONE stops further swaps.
			if(isForceChangeTwards) {
				unusedGroup = MissionsGroup.Type.NONE;
			}
		}

		if(curroupsPrefs.curMissionIndex < curroupsPrefs.missions.Length) {
			// The replacement takes the same slot in curMissions; a null slot marks an exhausted
			// group and is skipped by InitCurentMissions.
			curMissions[curMissions.IndexOf(mission)] = curroupsPrefs.missions[curroupsPrefs.curMissionIndex];
		} else {
			curMissions[curMissions.IndexOf(mission)] = null;
		}
		InitCurentMissions();
		SaveMissions();
	}

	void Update () {
	
	}

	public void SaveMissions () {
		foreach (MissionsGroup curGroup in missionsGroups) {
			// Groups sharing a name_id overwrite each other's saved index.
			PlayerPrefs.SetInt(curGroup.name_id, curGroup.curMissionIndex);
		}
		PlayerPrefs.SetInt("unusedGroup", (int)unusedGroup);
	}

	public void LoadCompletedMissions () {
		if(PlayerPrefs.HasKey("unusedGroup")) {
			unusedGroup = (MissionsGroup.Type)PlayerPrefs.GetInt("unusedGroup");
		}
		foreach (MissionsGroup curGroup in missionsGroups) {
			if(PlayerPrefs.HasKey(curGroup.name_id)) {
				curGroup.curMissionIndex = PlayerPrefs.GetInt(curGroup.name_id);
				if(curGroup.curMissionIndex >= curGroup.missions.Length) {
					curGroup.isFinished = true;
				}
			}
		}
	}

	/// <summary>
	/// Resets only the group indices; unusedGroup and isFinished keep their values.
	/// </summary>
	void ClearPlayerPrefs() {
		foreach (MissionsGroup curGroup in missionsGroups) {
			curGroup.curMissionIndex = 0;
			PlayerPrefs.SetInt(curGroup.name_id, curGroup.curMissionIndex);
		}
	}

	public void InitCurentMissions () {
		print ("InitCurentMissions");
		List <MissionGO> newMissionsInProgress = new List<MissionGO>();
		foreach(MissionGO curMission in missionsInProgress) {
			// Only global, unfinished trackers survive; every other tracker is destroyed, so
			// per-run counters start again from zero.
			if(curMission.missionPrefs._params.isGlobal && curMission.result < 1) {
				newMissionsInProgress.Add(curMission);
			} else {
				Destroy(curMission.gameObject);
			}
		}
		missionsInProgress = newMissionsInProgress;

		foreach(Mission curMission in curMissions) {
			if(curMission == null) {
				continue;
			}
			bool isNotAdded = false;
			foreach(MissionGO curMissionInProgress in missionsInProgress) {
				if(curMissionInProgress != null) {
					// isNotAdded becomes true when a tracker for this mission id already exists,
					// which skips creating another.
					if(curMissionInProgress.missionPrefs.id == curMission.id) {
						isNotAdded = true;
					}
				}
			}

			if(!isNotAdded) {
				foreach(MissionPrefabTemplates curTemplate in templatePrefabs) {
					// Every template whose type matches is instantiated, so duplicated template
					// types yield duplicate trackers.
					if(curTemplate.type == curMission.type) {
						GameObject go = Instantiate(curTemplate.templatePrefab) as GameObject;
						MissionGO curPrefs = go.GetComponent<MissionGO>();
						curPrefs.missionPrefs = curMission;
						missionsInProgress.Add(curPrefs);
					}
				}
			}
		}
	}
}
