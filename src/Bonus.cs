using UnityEngine;

/// <summary>
/// A pickup or a zombie on a road block; picked up by the player, pulled in by the magnet.
/// </summary>
public class Bonus : MonoBehaviour {

	public enum BonusType {NONE, coins, coin10, magnit, shield, candy_rain, candy_x2, double_gun, secondChanse, fastStart, antiTrap, zombie}

	public static string enemyTag = "Enemy";

	public BonusType type;
	public bool isMagniting;
	public float magnitSpeed = 10f;
	public float fasterValue = 10f;

	// A zombie growls as it appears.
	void Start () {
		if(type == BonusType.zombie){
			SoundsController.instance.PlayNew(gameObject);
		}
	}

	void Update () {
		if(isMagniting){
			// The road drags the bonus down too, so its speed is added to keep it closing in.
			float step = (magnitSpeed + GameController.instance.world.speed * 6f) * Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, GameController.instance.player.transform.position, step);
		}
	}

	public void Magnitude () {
		if(type != BonusType.zombie){
			isMagniting = true;
		}
	}

	public void Faster () {
		magnitSpeed += fasterValue;
	}

	void OnTriggerEnter2D (Collider2D other) {
		// Only the running player picks up; zombies crash it instead.
		if(other.tag != "Player" || type == BonusType.zombie || GameController.instance.player.isDone){
			return;
		}
		GameController game = GameController.instance;
		switch(type){
		case BonusType.coins:
			game.AddScore(game.doubleCoinsontroller.isActive || Model.instance.startBoosts.CandyX2.isActivated ? 2 : 1);
			break;
		case BonusType.coin10:
			int value = (int)Model.instance.powerUps.superCoinLevelsSec[Model.instance.powerUps.curSuperCoinLevel];
			game.AddScore(value);
			game.DrawPopupScore(value, transform.position);
			break;
		case BonusType.magnit: game.ActivateMagnite(); break;
		case BonusType.shield: game.ActivateShield(); break;
		case BonusType.candy_rain: game.ActivateRain(); break;
		case BonusType.candy_x2: game.ActivateDoubleCoins(); break;
		case BonusType.double_gun: game.ActivateDoubleGun(); break;
		case BonusType.secondChanse: game.ActivateSecondChanse(); break;
		case BonusType.fastStart: game.ActivateFastStart(); break;
		}
		MissionsEventManager.instance.OnCollectAction(type);
		SoundsController.instance.PlayPop();
		LeaveMap();
		Destroy(gameObject);
	}

	public void KillZombie (bool explode) {
		GameController.instance.fxController.ShowBloodFX(transform.position);
		SoundsController.instance.hitEnemy.Play();
		LeaveMap();
		Destroy(gameObject);
	}

	// However it goes (picked up, killed, or destroyed by the shield or with its block), it leaves the lists.
	void OnDestroy () {
		LeaveMap();
	}

	void LeaveMap () {
		if(GameController.instance != null && GameController.instance.world != null){
			foreach(BgBlock block in GameController.instance.world.blocksOnscreen){
				block.bonusesOnMap.Remove(this);
			}
		}
	}
}
