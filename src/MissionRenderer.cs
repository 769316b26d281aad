/*
 * Draws one mission row: prize icon, mission icon, localized text, prize amount and a progress bar
 * scaled to result. A completed mission plays a reward sequence that flies coins or hearts to the
 * popup and grants the prize. The sequence then slides the row out, asks MissionsController to
 * replace the mission and redraws the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MissionRenderer : MonoBehaviour {

	public Text text;
	public Transform progress;
	public Text prizeAmount;

	public SpriteRenderer icon;
	public MissioniconSprite[] icons;

	public FlyingCoins flyingCoins;
	public GameObject herth;
	public GameObject coin;

	void Start () {
		progress.localScale = new Vector3(0,1,1);
	}

	void DrawContent (MissionGO missionListener) {
		if(missionListener.missionPrefs._params.prizeLifes > 0) {
			herth.SetActive(true);
			coin.SetActive(false);
		} else {
			herth.SetActive(false);
			coin.SetActive(true);
		}
		foreach(MissioniconSprite curIconPrefs in icons) {
			// There is no break, so if several entries share a type, the last one wins.
			if(missionListener.missionPrefs.type == curIconPrefs.type)  {
				icon.sprite = curIconPrefs.icon;
			}
		}

		// Russian and Spanish system languages get their own text; every other language falls back
		// to English.
		string curText = string.Empty;
		if(Application.systemLanguage == SystemLanguage.Russian) {
			curText = missionListener.missionPrefs.ru_text;
		} else if(Application.systemLanguage == SystemLanguage.Spanish) {
			curText = missionListener.missionPrefs.sp_text;
		} else {
			curText = missionListener.missionPrefs.en_text;
		}

		// The mission text is a format string whose {0} receives amountInt.
		text.text = string.Format(curText, missionListener.missionPrefs._params.amountInt.ToString() );
		prizeAmount.text = missionListener.missionPrefs._params.prizeLifes > 0 ?
									missionListener.missionPrefs._params.prizeLifes.ToString() : 
									missionListener.missionPrefs._params.prizeCoins.ToString();
		progress.localScale = new Vector3(0,1,1);
		// The bar is set instantly and capped at 1, so an overshooting result still shows a full
		// bar.
		iTween.ScaleTo(progress.gameObject, iTween.Hash("x", Mathf.Min(1, missionListener.result), "time", 0, 
		                                                "islocal", true,
		                                                "easetype", iTween.EaseType.linear));
		if(missionListener.result >= 1) {
			StartCoroutine(CompleteMission(missionListener.missionPrefs));
		} else if(!missionListener.missionPrefs._params.isGlobal) {
			iTween.ScaleTo(progress.gameObject, iTween.Hash("x", 0, "time", 1f, 
			                                                "islocal", true,
			                                                "delay", 1.5f, 
			                                                "easetype", iTween.EaseType.easeInBack));
		}
	}

	IEnumerator CompleteMission (Mission curMission) {
		yield return new WaitForEndOfFrame();
		if(curMission._params.prizeLifes > 0) {
			flyingCoins.objectForCloning = flyingCoins.herth;
			flyingCoins.target.position = MissionPopup.instance.hearthTargetPoint.position;
		} else {
			flyingCoins.objectForCloning = flyingCoins.coin;
			flyingCoins.target.position = MissionPopup.instance.coinsTargetPoint.position;
		}
		flyingCoins.StartFly();

		yield return new WaitForSeconds(1.5f);

		SoundsController.instance.stars.Play();

		// Coins and lives are checked separately, so a mission with both prizes grants both,
		// although only the heart icon is shown.
		if(curMission._params.prizeCoins > 0) {
			Model.instance.AddCoins(curMission._params.prizeCoins);
			// Turning the counter object off and on reruns OnEnable on its components, so they can
			// refresh the shown total.
			MissionPopup.instance.coinsTF.SetActive(false);
			MissionPopup.instance.coinsTF.SetActive(true);
		} 
		if(curMission._params.prizeLifes > 0) {
			Model.instance.AddLifes(curMission._params.prizeLifes);
			MissionPopup.instance.herthTF.SetActive(false);
			MissionPopup.instance.herthTF.SetActive(true);
		}

		yield return new WaitForSeconds(1f);
		iTween.MoveBy(gameObject, iTween.Hash("x", 7, "time", 0.5f, 
		                                      "easetype", iTween.EaseType.easeInBack));

		// This replaces the mission in the current list and rebuilds the trackers before the popup
		// redraws a second later.
		MissionsController.instance.CompleteMission(curMission);
		yield return new WaitForSeconds(1);
		MissionPopup.instance.DrawResult();
	}
}

/// <summary>
/// Inspector pairing of a mission type with the icon DrawContent shows for it.
/// </summary>
[System.Serializable]
public class MissioniconSprite {
	public Mission.Type type;
	public Sprite icon;
}
