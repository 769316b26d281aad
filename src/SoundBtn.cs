/*
 * Each time the button is enabled, shows the mode2 sprite while the global audio volume is zero
 * and mode1 otherwise.
 */
using UnityEngine;

public class SoundBtn : TriggerButton
{
	void OnEnable()
	{
		if (AudioListener.volume == 0f)			
            renderer.sprite = mode2;

        else						
            renderer.sprite = mode1;
	}
}
