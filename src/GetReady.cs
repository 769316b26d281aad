/*
 * Drives the pre-run prompt and the in-game buttons. Show places the pause and mute buttons near
 * the top corners and fades in the tap and get-ready sprites, and Hide fades them out. PlayPause
 * and MuteOnOff toggle the time scale, camera audio and button sprites. Each checks the other's
 * flag, so music resumes only when neither pause nor mute holds.
 */
using UnityEngine;
using System.Collections;

public class GetReady : MonoBehaviour {

	public SpriteRenderer tap;
	public SpriteRenderer tap2;
	public SpriteRenderer getReady;
	public SimpleButton pauseBtn;
	public SimpleButton muteBtn;
	public SimpleButton menuBtn;
	public Sprite pauseSprite;
	public Sprite unPauseSprite;
	public Sprite muteSprite;
	public Sprite unMuteSprite;
	public bool isPaused;
	public bool isMuted;

	/// <summary>
	/// With time &gt; 0 the sprites stay active while they fade to transparent; with 0 they are
	/// switched off at once.
	/// </summary>
	public void Hide(float time = 0.5f){
		if(time>0){
			StartCoroutine(Hiding(time));
			tap.gameObject.SetActive(true);
			tap2.gameObject.SetActive(true);
			getReady.gameObject.SetActive(true);
		}else{
			tap.gameObject.SetActive(false);
			tap2.gameObject.SetActive(false);
			getReady.gameObject.SetActive(false);
		}
	}

	public void Show(float time = 1){

        // The screen point is at 12% of the width and 93% of the height; passing minus the camera
        // z as depth sets the distance from the camera.
        pauseBtn.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.12f, Screen.height * 0.93f, -Camera.main.transform.position.z));
        muteBtn.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.88f, Screen.height * 0.93f, -Camera.main.transform.position.z));
		
		menuBtn.gameObject.SetActive(false);


        tap.gameObject.SetActive(true);
		tap2.gameObject.SetActive(true);
		getReady.gameObject.SetActive(true);
		if(time>0){
			StartCoroutine(Showing(time));
		}else{
			tap.color = Color.white;
			getReady.color = Color.white;
			tap2.color = Color.white;
		}

	}

	/// <summary>
	/// Alpha rises by 0.03 a step, about 34 steps, and each step waits time * 0.03 s of scaled
	/// time, so time 1 fades in over about 1 s.
	/// </summary>
	IEnumerator Showing( float _time){
		float a = 0;
		Color tempColor = Color.white;
		float time = _time;
		float step = 0.03f;
		while(a<1){
			a+=step;
			tempColor.a = a;
			tap.color = tempColor;
			tap2.color = tempColor;
			getReady.color = tempColor;
			yield return new WaitForSeconds(time*step);
		}
	}
	
	IEnumerator Hiding(float _time)
	{
		float a = 1;
		Color tempColor = Color.white;
		float time = _time;
		float step = 0.03f;
		while(a>0){
			a-=step;
			tempColor.a = a;
			tap.color = tempColor;
			tap2.color = tempColor;
			getReady.color = tempColor;
			yield return new WaitForSeconds(time*step);
		}
	}

	void PlayPause(){ 
		isPaused = !isPaused;
		pauseBtn.isLocked=false;
		if (isPaused)
		{
			menuBtn.gameObject.SetActive(true);
			pauseBtn.GetComponent<SpriteRenderer>().sprite = unPauseSprite;
			Camera.main.audio.Stop();
			// timeScale 0 also freezes Time.deltaTime, WaitForSeconds and Invoke in other scripts.
			Time.timeScale = 0;
		}
		else
		{
			menuBtn.gameObject.SetActive(false);
			pauseBtn.GetComponent<SpriteRenderer>().sprite = pauseSprite;
			Time.timeScale = Model.instance.defTimeScale;
			if (!isMuted)
			{
			Camera.main.audio.Play();
			}
		}
	}

	void MuteOnOff(){

		isMuted = !isMuted;
		// Saved as the string True or False.
		PlayerPrefs.SetString("isMuted",isMuted.ToString());
		muteBtn.isLocked=false;
		if (isMuted)
		{
			muteBtn.GetComponent<SpriteRenderer>().sprite = muteSprite;
			Camera.main.audio.Stop();
		}
		else
		{
			muteBtn.GetComponent<SpriteRenderer>().sprite = unMuteSprite;
			if (!isPaused)
			{
			Camera.main.audio.Play();
			}
		}
	}
}
