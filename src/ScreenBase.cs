/*
 * Show and Hide just toggle the GameObject active; both are virtual, and screenType labels each
 * screen.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour {

	public enum ScreenType {MAIN_MENU, LEVEL_SELECT, GAME_PLAY, SHOP, SHOP_POWERUPS, SHOP_STARTERS, SHOP_INAPP, SHOP_LIFES, SHOP_COINS}

	public ScreenType screenType;

	public virtual void Show () {
		gameObject.SetActive(true);
	}

	public virtual void Hide () {
		gameObject.SetActive(false);
	}
}
