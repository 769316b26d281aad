using UnityEngine;

/// <summary>
/// Popup with no behaviour of its own; everything comes from PopupBase.
/// </summary>
public class PausePopup : PopupBase {

	// Use this for initialization
	void Start () {
	
	}
	
	public PausePopup () {}
}
