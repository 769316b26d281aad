/*
 * A scene singleton holding named AudioSources, so other scripts play sounds through
 * SoundsController.instance once Awake has run.
 */
using UnityEngine;

public class SoundsController : MonoBehaviour
{
    public AudioSource click;
    public AudioSource pop;
    public AudioSource stars;
    public AudioSource mainBg;
    public AudioSource menuBg;
    public AudioSource drop;
    public AudioSource hit;
    public AudioSource jump;
    public AudioSource shot;
    public AudioSource nearAttack;
    public AudioSource hitEnemy;
    public AudioSource bigBang;
    public AudioSource smallBang;
    public AudioSource zombie;
    public AudioSource airBg;
    public AudioSource bigMoney;
    public AudioSource girlHit;
    public AudioSource girlcatched;
    public AudioSource gameOver;
	public AudioSource car;
	
	 public AudioSource[] soundsForVolControl;

    public static SoundsController instance;	

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Sends OnChange before playing, so a target such as SoundChanger swaps in a new clip first.
    /// </summary>
    public void PlayNew(GameObject target)
    {
        target.SendMessage("OnChange");
        target.audio.Play();
    }

    void Update()
    {

    }
	
	 /// <summary>
	 /// Skips null entries in the array.
	 /// </summary>
	 public void SetVolToSounds(float vol)
    {
        foreach(AudioSource audSou in soundsForVolControl)
        {
            if(audSou)
                audSou.volume = vol;
        }
    }
	
	public void StopMain()
    {
        mainBg.Stop();
    }
	
	/// <summary>
	/// Each pop raises the pitch by 10% while it is below 1.8, so 1, 1.1, 1.21 and up to about
	/// 1.95. The pitch returns to 1 only after 0.5 s without another pop, because each call
	/// restarts that timer.
	/// </summary>
	public void PlayPop()
    {
        if (pop.audio.pitch < 1.8)
            pop.audio.pitch *= 1.1f;

        pop.Play();

        CancelInvoke("ResetPitch");
        Invoke("ResetPitch", .5f);
    }

    void ResetPitch()
    {
        pop.pitch = 1;
    }
}
