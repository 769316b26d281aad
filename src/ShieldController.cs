/*
 * A timed shield power-up. Activate does nothing while the fast start is active. Otherwise it
 * shows the shield, plays its start animation and the air sound, and schedules Deactivate after
 * the current shield level's duration.
 */
using UnityEngine;

public class ShieldController : MonoBehaviour
{
    public bool isActive;

    public GameObject immortalShield;


    public void Start()
    {
        immortalShield.SetActive(false);
    }

    public void Activate()
    {
		if(GameController.instance.fastStartCoinsontroller.isActive)
			return;
			
        // If the shield is already up, the pending Deactivate is cancelled so the full duration
        // restarts from this call.
        if (isActive)
            CancelInvoke("Deactivate");

        else
        {
            
        }

        Invoke("Deactivate", Model.instance.powerUps.shieldLevelsSec[Model.instance.powerUps.curShieldLevel]);
        isActive = true;
        immortalShield.SetActive(true);
        immortalShield.GetComponent<Animator>().Play("start");

        CancelInvoke("Blink");
        // Blink plays the end animation three seconds before the shield drops; for example, a 10 s
        // level blinks at 7 s.
        Invoke("Blink", Model.instance.powerUps.shieldLevelsSec[Model.instance.powerUps.curShieldLevel] - 3f);
		
		SoundsController.instance.airBg.Play();
    }

    void Blink()
    {
        immortalShield.GetComponent<Animator>().Play("end");
    }


    public void Deactivate()
    {
        isActive = false;
        immortalShield.SetActive(false);
        GameController.instance.player.collider2D.enabled = true;
		
		SoundsController.instance.airBg.Stop();

    }
}
