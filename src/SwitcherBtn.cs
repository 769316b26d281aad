using UnityEngine;

// Not a trigger button. just allow to setup additional icons which will be created
// and disabled on press

public class SwitcherBtn: SimpleButton
{
	// Not use Awake() here cause this methos also used in custom selector
	// which is disabled then it is created
	void OnEnable()
	{
		// Runs on enable, not Awake, so toggles created disabled still refresh when shown.
		UpdateState();
	}
	
	protected override void AdditionAction()
	{
		UpdateState();
	}
	
	void UpdateState()
	{
		print(PlayerPrefs.GetString(playerPrefBool));
		// The preference is stored as the text "True"; any other value, or none, shows the off
		// icon.
		onBtn.SetActive(PlayerPrefs.GetString(playerPrefBool) == "True");
		offBtn.SetActive(!(PlayerPrefs.GetString(playerPrefBool) == "True"));
	}
	
	public GameObject onBtn;
	public GameObject offBtn;
	
	public string playerPrefBool;
	
	bool isTurnedOn = true;
	
	/// <summary>
	/// Unlike the base class, no press offset is applied.
	/// </summary>
	protected override void OnMouseDown()
	{	
		isSimpleButtonPressed = true;

		if(isLocked)
			return;
		
		prevY = transform.localPosition;
	}
}
