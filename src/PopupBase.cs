/*
 * Show and Hide just toggle the GameObject active; both are virtual, and popupType labels the
 * popup.
 */
using UnityEngine;

public class PopupBase : MonoBehaviour {

	public enum PopupType {NONE, PAUSE, GAME_OVER, REVIVE, SETTINGS, ADS, MISSION, MENU_MISSION, IMPROVE, CONFIRM_STARTER, NO_GOLD}

	public PopupType popupType;

	public virtual void Show () {
		gameObject.SetActive(true);
	}

	public virtual void Hide () {
		gameObject.SetActive(false);
	}
}
