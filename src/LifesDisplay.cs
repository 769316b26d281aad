/*
 * Shows the player's lives count when enabled, and redraws it after each successful purchase event
 * by rerunning OnEnable.
 */
using UnityEngine;

public class LifesDisplay : MonoBehaviour {

	public Numbers lifesTf;

	void Start () {
	
	}

	void OnEnable() {
		if(Model.instance) {
			lifesTf.DrawDigits(Model.instance.LifesAmount.ToString());
		}
		
		// Removing before adding keeps a single subscription when the purchase handler reruns
		// OnEnable.
		GoogleIABManager.purchaseSucceededEvent -= purchaseSuccessfulEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSuccessfulEvent;
	}	
		
	void OnDisable() {
		GoogleIABManager.purchaseSucceededEvent -= purchaseSuccessfulEvent;
	}	

	private void purchaseSuccessfulEvent( GooglePurchase purchase ){
		OnEnable();
	}
}
