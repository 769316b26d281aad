/*
 * Defines a serializable message-and-parameter pair, and a UI component that shows the world speed
 * every frame and, on SetSpeed, adds to the start speed after zeroing the game clock.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class MessageWithParam
{
	public string massage;
	public string param;
}

public class SetSpeedUIButton : MonoBehaviour
{
	public UnityEngine.UI.Text curSpeed;
	
	void Start()
	{
	
	}
	
	void Update()
	{
		curSpeed.text = GameController.instance.world.speed.ToString();
	}
	
	public void SetSpeed(float val)
	{
		GameController.instance.prevTimeSnapShot = GameController.instance.gameTime = 0f;
		
		GameController.instance.startSpped += val;
	}
}
