using UnityEngine;

/// <summary>
/// Coins count twice for a while; picking it up again restarts the timer.
/// </summary>
public class DoubleCoinsController : MonoBehaviour {

	public bool isActive;
	public float duration = 10f;

	public void Activate () {
		CancelInvoke("Deactivate");
		Invoke("Deactivate", duration);
		isActive = true;
	}

	public void Deactivate () {
		isActive = false;
	}
}
