using UnityEngine;

/// <summary>
/// While active, coins drop onto the road above the screen every interval seconds.
/// </summary>
public class RainCoinsController : MonoBehaviour {

	public bool isActive;
	public GameObject coinPrefab;
	public float interval = 0.2f;

	/// <summary>
	/// Picking it up again restarts the timer.
	/// </summary>
	public void Activate () {
		CancelInvoke("Deactivate");
		Invoke("Deactivate", Model.instance.powerUps.rainLevelsSec[Model.instance.powerUps.curRainLevel]);
		if(!isActive){
			isActive = true;
			InvokeRepeating("DropCoin", 0, interval);
		}
	}

	public void Deactivate () {
		isActive = false;
		CancelInvoke();
	}

	void DropCoin () {
		BgBlock block = GameController.instance.world.lastAddedBlock;
		if(block == null || GameController.instance.world.isDone){
			return;
		}
		float x = Random.Range(UIController.instance.leftBorder.position.x, UIController.instance.rightBorder.position.x);
		GameObject coin = Instantiate(coinPrefab, new Vector3(x, Camera.main.orthographicSize + 1f, 0), Quaternion.identity) as GameObject;
		// On the newest block it scrolls with the road and the magnet sees it.
		coin.transform.parent = block.transform;
		block.bonusesOnMap.Add(coin.GetComponent<Bonus>());
	}
}
