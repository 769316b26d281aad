using UnityEngine;

/// <summary>
/// A fast, unhurt start: GameController adds to the speed while isNeedFastSpeed and skips the cap
/// while isActive; PlayerController ignores crashes while isActive.
/// </summary>
public class FastStartController : MonoBehaviour {

	public bool isActive;
	public bool isNeedFastSpeed;
	public float fastTime = 3f;
	public float slowDownTime = 1f;

	public void Activate () {
		CancelInvoke();
		isActive = true;
		isNeedFastSpeed = true;
		Invoke("SlowDown", fastTime);
	}

	void SlowDown () {
		isNeedFastSpeed = false;
		// Still unhurt a little longer while the speed comes back.
		Invoke("Deactivate", slowDownTime);
	}

	void Deactivate () {
		isActive = false;
	}
}
