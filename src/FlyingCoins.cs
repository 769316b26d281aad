/*
 * StartFly clones objectForCloning amount times under this object and tweens each copy with iTween
 * to target's x and y. Each start is delayed by step, and each copy is destroyed when its flight
 * should end.
 */
using UnityEngine;

/// <summary>
/// Copies of objectForCloning (the heart or the coin) fly one after another to target.
/// </summary>
public class FlyingCoins : MonoBehaviour {

	public GameObject objectForCloning;
	public GameObject herth;
	public GameObject coin;
	public Transform target;

	public int amount = 5;
	public float flyTime = 0.7f;
	public float step = 0.1f;

	public void StartFly () {
		for (int i = 0; i < amount; i++) {
			// Each copy spawns at the source object's position.
			GameObject copy = Instantiate(objectForCloning, objectForCloning.transform.position, Quaternion.identity) as GameObject;
			copy.transform.parent = transform;
			copy.SetActive(true);
			iTween.MoveTo(copy, iTween.Hash("x", target.position.x, "y", target.position.y,
			                                "time", flyTime, "delay", i * step,
			                                "easetype", iTween.EaseType.easeInBack));
			// The lifetime is the delay plus flyTime. With the defaults, the fifth copy (i = 4)
			// starts at 0.4 s and is removed at 1.1 s.
			Destroy(copy, flyTime + i * step);
		}
	}
}
