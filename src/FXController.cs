using UnityEngine;

/// <summary>
/// Shows an effect at a point and removes it shortly after.
/// </summary>
public class FXController : MonoBehaviour {

	public GameObject explosionFX;
	public GameObject bloodFX;
	public GameObject hitFX;
	public float lifeTime = 1f;

	public void ShowExplosionFX (Vector3 pos) {
		Show(explosionFX, pos);
	}

	public void ShowBloodFX (Vector3 pos) {
		Show(bloodFX, pos);
	}

	public void ShowHitFX (Vector3 pos) {
		Show(hitFX, pos);
	}

	void Show (GameObject prefab, Vector3 pos) {
		Destroy(Instantiate(prefab, pos, Quaternion.identity), lifeTime);
	}
}
