/*
 * Base for mission trackers: holds the mission data and its progress in result, where 1 or more
 * means complete.
 */
using UnityEngine;

public class MissionGO : MonoBehaviour {

	public Mission missionPrefs;

	public GameObject RendererPrefab;

	public float result;
}
