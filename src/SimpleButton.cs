/*
 * A pressable sprite button. OnMouseDown saves the local position and nudges the button down 0.1
 * units. OnMouseUp restores that position and sends the configured message, with param when param
 * isn't empty, to messageTarget, then logs an analytics event and plays a click.
 */
using UnityEngine;

public class SimpleButton : MonoBehaviour
{
	public GameObject messageTarget;
	public string message;
	
	/// <summary>
	/// Static, so it is shared by every button: set on any press and cleared 0.03 s after release.
	/// </summary>
	public static bool isSimpleButtonPressed;
	
	public bool isLocked;
	
	public string param;
	
	protected Vector3 prevY;
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnMouseUp()
	{
		Invoke("ClearState", .03f);
		
		if(isLocked)
			return;
		
		transform.localPosition = prevY;
		
		Invoke("ClearState", .03f);
		
		if(isLocked)
			return;
		
		transform.localPosition = prevY;
		
		
		if(messageTarget != null && message != string.Empty)
		{
			if(param == string.Empty)
			{
				messageTarget.SendMessage(message);
				
				// The analytics label is the message alone, or message_param when a param is sent.
				Analytics.gua.sendEventHit("Button_Event", message, null, -1);
			}
			
			else
			{
				messageTarget.SendMessage(message, param);
				
				Analytics.gua.sendEventHit("Button_Event", message + "_" + param, null, -1);
			}
		}
		
		if(SoundsController.instance)
			SoundsController.instance.click.Play();
			
		// Reaches AdditionAction overrides in subclasses, and does not fail when no receiver
		// exists.
		gameObject.SendMessage("AdditionAction", SendMessageOptions.DontRequireReceiver);	
	}
	
	protected virtual void AdditionAction()
	{
	
	}
	
	protected virtual void OnMouseUpAsButton()
	{
		
	}
	
	protected virtual void OnMouseDown()
	{	
		isSimpleButtonPressed = true;

		if(isLocked)
			return;
		
		prevY = transform.localPosition;
		
		transform.localPosition -= Vector3.up * .1f;
	}
	
	void ClearState()
	{
		isSimpleButtonPressed = false;
	}
	
	void Unfreez()
	{
		print("Unfreez");
		isLocked = false;
	}
}
