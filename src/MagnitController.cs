/*
 * Runs the magnet power-up. Activate sets an end time from the current magnet level's duration and
 * starts a coroutine. Every half second, until that time passes or Deactivate is called, the
 * coroutine pulls bonuses in each on-screen background block toward the player.
 */
using UnityEngine;
using System.Collections;

public class MagnitController : MonoBehaviour {

	public bool isActive;
	float stoptTime;
	public float startMagnitudeY = 2.5f;

	void Awake () {
	
	}

	public void Activate() {
		stoptTime = Time.time + Model.instance.powerUps.magnitLevelsSec[Model.instance.powerUps.curMagnitLevel];
		StartCoroutine("Checking");
	}

	public void Deactivate() {
		isActive = false;
		StopCoroutine("Checking");
	}

	IEnumerator Checking() {
		// A second Activate while running only moves stoptTime forward; its new coroutine finds
		// isActive set and exits at once.
		if(!isActive) {
			isActive = true;
			while(isActive) {
				yield return new WaitForSeconds(0.5f);
				if(!isActive){
					yield break;
				}
				if(Time.time > stoptTime) {
					Deactivate();
				}

				foreach(BgBlock block in GameController.instance.world.blocksOnscreen) {
					foreach(Bonus curBonus in block.bonusesOnMap) {
						if(!curBonus.isMagniting) {
							// Bonuses start homing once below startMagnitudeY and speed up once
							// they are below the player.
							if(curBonus.transform.position.y < startMagnitudeY) {
								curBonus.Magnitude();
							}
						}
						if(curBonus.isMagniting) {
							if(curBonus.transform.position.y < GameController.instance.player.transform.position.y) {
								curBonus.Faster();
							}
						}
					}
				}
			}
		}
	}
}
