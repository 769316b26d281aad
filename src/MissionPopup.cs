/*
 * Each time it is enabled, the popup becomes MissionPopup.instance and rebuilds its rows. Old rows
 * are destroyed, then one row is made from RendererPrefab for each entry in
 * MissionsController.instance.missionsInProgress, stacked downward and filled through DrawContent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the missions in progress, one row each. The shown popup (game-over or menu) is the current
/// instance.
/// </summary>
public class MissionPopup : PopupBase {

	public static MissionPopup instance;

	public Transform hearthTargetPoint;
	public Transform coinsTargetPoint;
	public GameObject coinsTF;
	public GameObject herthTF;

	public Transform rowsConteiner;
	public float rowStep = 1.5f;

	private List<GameObject> rows = new List<GameObject>();

	void OnEnable () {
		instance = this;
		DrawResult();
	}

	public void DrawResult () {
		foreach (GameObject row in rows) {
			Destroy(row);
		}
		rows.Clear();

		// Without a missions controller the old rows are still cleared, so the popup shows none.
		if(MissionsController.instance == null){
			return;
		}

		int index = 0;
		foreach (MissionGO missionGO in MissionsController.instance.missionsInProgress) {
			GameObject row = Instantiate(missionGO.RendererPrefab) as GameObject;
			row.transform.parent = rowsConteiner;
			// With the default rowStep of 1.5, the third row (index 2) sits at local y = -3.
			row.transform.localPosition = Vector3.down * rowStep * index;
			row.SendMessage("DrawContent", missionGO);
			rows.Add(row);
			index++;
		}
	}
}
