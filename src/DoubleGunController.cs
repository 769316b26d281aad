using UnityEngine;

/// <summary>
/// Shoots the nearest zombie ahead every interval seconds, up to the level's number of shots.
/// </summary>
public class DoubleGunController : MonoBehaviour {

	public bool isActive;
	public float interval = 0.5f;
	public int shotsLeft;

	/// <summary>
	/// Picking it up again refills the shots.
	/// </summary>
	public void Activate () {
		shotsLeft = Model.instance.powerUps.doubleGunLevelsAmount[Model.instance.powerUps.curDoubleGunLevel];
		if(!isActive){
			isActive = true;
			InvokeRepeating("Shoot", interval, interval);
		}
	}

	public void Deactivate () {
		isActive = false;
		CancelInvoke("Shoot");
	}

	void Shoot () {
		if(GameController.instance.world.isDone){
			return;
		}
		float playerY = GameController.instance.player.transform.position.y;
		Bonus target = null;
		foreach(BgBlock block in GameController.instance.world.blocksOnscreen){
			foreach(Bonus bonus in block.bonusesOnMap){
				float y = bonus.transform.position.y;
				if(bonus.type == Bonus.BonusType.zombie && y > playerY && y < Camera.main.orthographicSize && (target == null || y < target.transform.position.y)){
					target = bonus;
				}
			}
		}
		if(target == null){
			return;
		}
		SoundsController.instance.shot.Play();
		target.KillZombie(false);
		MissionsEventManager.instance.OnCollectAction(Bonus.BonusType.zombie);
		shotsLeft--;
		if(shotsLeft <= 0){
			Deactivate();
		}
	}
}
