/*
 * Slides this object on its local x between hidePos and showPos. Hovering shows it and schedules a
 * hide one second later, and a click snaps it hidden at once.
 */
using UnityEngine;

public class HidenBtn : MonoBehaviour {

	public Transform hidePos;
	public Transform showPos;
	public string level;
	bool isOpened;
	void Start () {
	
	}
    void OnMouseDown(){
		CancelInvoke("Hide");
		Hide(false);
		print ("UIController.instance.OnStartLevel()");
	}

	void OnMouseEnter(){
		Show();
		// Cancelling before re-invoking restarts the one-second timer on each hover.
		CancelInvoke("Hide");
		Invoke("Hide",1);
    }

	void Show(bool animated  = true){
		if(isOpened){
			return;
		}
		isOpened = true;
		if(animated){
			iTween.MoveTo(this.gameObject,iTween.Hash("x",showPos.localPosition.x,"time",0.5f,"islocal",true));
		}else{
			transform.localPosition = showPos.localPosition;
		}

	}

	// Invoke calls only a method without parameters.
	void Hide(){
		Hide(true);
	}

	void Hide(bool animated){
		if(!isOpened){
			return;
		}
		isOpened = false;
		if(animated){
			iTween.MoveTo(this.gameObject,iTween.Hash("x",hidePos.localPosition.x,"time",0.5f,"islocal",true));
		}else{
			transform.localPosition = hidePos.localPosition;
		}
	}
}
