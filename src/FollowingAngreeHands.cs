using UnityEngine;

/// <summary>
/// The hands chasing the player: they move at speed against the road's, so they fall back while the
/// player runs faster and creep up when the run slows.
/// </summary>
public class FollowingAngreeHands : MonoBehaviour {

	public float speed;
	public Transform startPoint;
	public GameObject gripPrefab;

	GameObject grip;

	void Update () {
		// With their grip gone (the shield struck them) the hands are beaten back and grow a new one.
		if(!grip){
			grip = Instantiate(gripPrefab) as GameObject;
			grip.transform.parent = transform;
			grip.transform.localPosition = Vector3.zero;
			ResetHands();
		}
		WorldController world = GameController.instance.world;
		if(GameController.instance.isStarted && !world.isDone && !world.isStart){
			// The road moves 6 units a second per unit of speed.
			float y = transform.position.y + (speed - world.speed) * 6f * Time.deltaTime;
			transform.position = new Vector3(transform.position.x, Mathf.Max(y, startPoint.position.y), transform.position.z);
		}
	}

	public void ResetHands () {
		transform.position = startPoint.position;
	}
}
