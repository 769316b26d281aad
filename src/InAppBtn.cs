/*
 * Runs one in-app purchase button through Google billing. A tap swaps the buy graphic for a
 * waiting one and requests the product, and the purchase events restore the button. The static
 * isPressed and isBuyInProgress flags are shared by all buttons, so only one request is pending at
 * a time. A PlayerPrefs key equal to btnProductId marks the product as owned and hides the button.
 */
using UnityEngine;

public class InAppBtn : MonoBehaviour {

	public static bool isPressed;
    public GameObject buyBtnConteiner;
    public string btnProductId;
	public GameObject waitingConteiner;
	
	private static bool isBuyInProgress;
    public GameObject alreadyHaveOne;
    public bool isTest;
    public static bool isInited = false;
	void Awake () {
		waitingConteiner.SetActive(false);
       
	}
    void Start() {
        UpdateState();
    }

    void UpdateState() {
        // Получем локальные данные о товаре и делаем проверку
        if (PlayerPrefs.HasKey(btnProductId))
        {
            if (alreadyHaveOne != null)
            {
                alreadyHaveOne.SetActive(true);
            }
            
            waitingConteiner.SetActive(false);
            buyBtnConteiner.SetActive(false);
            // Disabling the collider blocks further taps on an owned product.
            collider2D.enabled = false;
        }
        else if (alreadyHaveOne != null)
        {
            alreadyHaveOne.SetActive(false);
        }
    }
	
	void OnMouseUpAsButton(){
        if (isBuyInProgress || isPressed)
        {
            return;
        }
        SoundsController.instance.click.Play();
        isBuyInProgress = true;
        isPressed = true;
		waitingConteiner.SetActive(true);
        buyBtnConteiner.SetActive(false);
        RequestProtucts();
        
	}

	void OnEnable(){
		// Handlers are added on enable and removed on disable, so a disabled button does not react
		// and a button never subscribes twice.
		GoogleIABManager.purchaseSucceededEvent += purchaseSuccessfulEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseCancelledEvent;
        // Reapplies the shared pressed state, so a button enabled mid-purchase keeps its waiting
        // graphic.
        waitingConteiner.SetActive(isPressed);
        buyBtnConteiner.SetActive(!isPressed);
        UpdateState();
    }

	void OnDisable(){
		GoogleIABManager.purchaseSucceededEvent -= purchaseSuccessfulEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseCancelledEvent;
	}

	private void RequestProtucts(){
		Debug.Log ("purchaseProduct "+ btnProductId);
        GoogleIAB.purchaseProduct(btnProductId);
	}

	private void purchaseSuccessfulEvent( GooglePurchase purchase) {
        OnPurchaseSucceeded(purchase.productId);
    }

    private void purchaseCancelledEvent( string error, int response) {
        Debug.Log("purchaseFailedEvent: " + error);
        // The failure event carries no product, so each listening button resets itself with its
        // own id.
        OnPurchaseCanceled(btnProductId);
    }

	private void OnRestorePurchaseSuccessful(){
		isBuyInProgress = false;
		Debug.Log ("Restore Purchase successful");
	}
	
	private void OnRestoreFailed(string error){
		Debug.Log ("Restore failed");
		isBuyInProgress = false;
	}

    public void OnPurchaseCanceled(string productId){
		isBuyInProgress = false;
        if (productId != btnProductId)
        {
            return;
        }
        buyBtnConteiner.SetActive(true);
		isPressed = false;
		waitingConteiner.SetActive(isPressed);
		buyBtnConteiner.SetActive(!isPressed);
        UpdateState();
    }
	
	void OnPurchaseSucceeded( string productId ){
		isBuyInProgress = false;
        // Every enabled button hears each success, and only the matching one, or a test button,
        // resets.
        if (productId != btnProductId && !isTest)
        {
            return;
        }
		isPressed = false;
		waitingConteiner.SetActive(isPressed);
		buyBtnConteiner.SetActive(!isPressed);
        // The owned state is rechecked half a second later.
        Invoke("UpdateState", 0.5f);


	}

}
