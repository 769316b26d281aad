/*
 * Counts coins picked up while the magnet power-up is active, kept for the lifetime of this
 * component.
 */
using UnityEngine;

public class MissionCollectWithMagnit : MissionGO {
	
	private int summ;
	
	void OnEnable () {
		MissionsEventManager.OnCollect += AddCoin;
	}
	
	void OnDisable () {
		MissionsEventManager.OnCollect -= AddCoin;
	}
	
	void AddCoin (Bonus.BonusType getType) {
		if(GameController.instance.magnitController.isActive) {
			if(getType == Bonus.BonusType.coins) {
				// Ordinary coins count double while the double-coins power-up is active; a coin10
				// pickup adds the value stored for the current super-coin level.
				summ += GameController.instance.doubleCoinsontroller.isActive ? 2 : 1;
				result = (float)summ / (float)missionPrefs._params.amountInt;
			} else if(getType == Bonus.BonusType.coin10)  {
				summ += (int)Model.instance.powerUps.superCoinLevelsSec[Model.instance.powerUps.curSuperCoinLevel];
				result = (float)summ / (float)missionPrefs._params.amountInt;
			}
		}
	}
}
