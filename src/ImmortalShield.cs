/*
 * Handles what a shield touches. Walls, low barriers, hands and enemies are destroyed with hit or
 * blood effects. In explosion mode the camera shakes, and an enemy is told to run KillZombie with
 * true.
 */
using UnityEngine;

public class ImmortalShield : MonoBehaviour {

	public bool useExplosion=false;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other){
        if (other.tag == "Wall" || other.tag == "LowBarrier" || other.tag == AngryHands.tagName || other.tag == Bonus.enemyTag)
        {
			if(useExplosion)
			{
				GameController.instance.ShakeWorld();
				GameController.instance.fxController.ShowExplosionFX(other.transform.position);
                SoundsController.instance.smallBang.Play();
			}
			else
			{
                SoundsController.instance.hit.Play();
			}
            if (other.tag == Bonus.enemyTag)
            {
                if (useExplosion)
                {
                    // DontRequireReceiver keeps an object without KillZombie from logging an
                    // error.
                    other.gameObject.SendMessage("KillZombie", true, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    // Breaking an enemy without an explosion scores 2 with the double-candy
                    // starter, else 1.
                    GameController.instance.AddScore(Model.instance.startBoosts.CandyX2.isActivated ? 2 : 1);
                    SoundsController.instance.PlayPop();
                    GameController.instance.fxController.ShowBloodFX(other.transform.position);
                    Destroy(other.gameObject);
                }
            }
            else
            {
                GameController.instance.fxController.ShowHitFX(other.transform.position);
                Destroy(other.gameObject);
            }
            
		}
	}
}
