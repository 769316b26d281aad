/*
 * Runs a first-run tutorial as one coroutine. Phase one shows a prompt and waits for the player to
 * move right past x 0.3, then left past -0.3, then right again. Phase two swaps the prompt and
 * waits for a mouse press, which Update tracks. At the end it stores a PlayerPrefs key, sets the
 * static flag and clears the world's isStart. With the fast-start boost on, Activate marks every
 * phase done and deactivates instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {
	/// <summary>
	/// Static, so WorldController.StartPlay can read it without a reference; set in Start from
	/// PlayerPrefs or when the coroutine finishes.
	/// </summary>
	public static bool isTutorialComplete = false;

	public bool isActive;
	public bool phase_1_1;
	public bool phase_1_2;
	public bool phase_1_3;
	public bool phase_2;
	public GameObject phase_1Prefab;
	public GameObject phase_2Prefab;

	/// <summary>
	/// Updated only while isActive; polled by phase two.
	/// </summary>
	bool isMouseDown;
	// Use this for initialization
	void Start () {
		// Only the key's presence counts, not its stored value.
		if(PlayerPrefs.HasKey("isTutorialComplete")){
			isTutorialComplete = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isActive){
			if(Input.GetMouseButtonDown(0)){
				isMouseDown = true;
			}
			if(Input.GetMouseButtonUp(0)){
				isMouseDown = false;
			}
		}
	}
	public void Activate(){
		if(Model.instance.startBoosts.FastStart.isActivated){
			phase_1_1 = true;
			phase_1_2 = true;
			phase_1_3 = true;
			phase_2 = true;
			Deactivate();
			return;
		} 
			isActive = true;
			phase_1_1 = false;
			phase_1_2 = false;
			phase_1_3 = false;
			phase_2 = false;
			// Stopping first keeps a single running copy when Activate is called again
			// mid-tutorial.
			StopCoroutine("TutorialProcess");
			StartCoroutine("TutorialProcess");
	}
	public void Deactivate(){
		isActive = false;
		StopCoroutine("TutorialProcess");
	}
	IEnumerator TutorialProcess () {
		GameObject ui = Instantiate(phase_1Prefab) as GameObject;
		ui.transform.position = Vector3.zero;
	 	print("Phase 1");
		// Each loop checks once per physics step; a phase flag already true skips its loop
		// entirely.
		while(!phase_1_1){
			yield return new WaitForFixedUpdate();
			if(GameController.instance.player.transform.position.x > 0.3f){
				phase_1_1 = true;
			}
		}
		while(!phase_1_2){
			yield return new WaitForFixedUpdate();
			if(GameController.instance.player.transform.position.x < -0.3f){
				phase_1_2 = true;
			}
		}
		while(!phase_1_3){
			yield return new WaitForFixedUpdate();
			if(GameController.instance.player.transform.position.x > 0.3f){
				phase_1_3 = true;
			}
		}
		Destroy(ui);
		print("Phase 2");
		ui = Instantiate(phase_2Prefab) as GameObject;
		ui.transform.position = Vector3.zero;
		// Cleared so a press recorded during phase one does not finish phase two at once.
		isMouseDown = false;
		
		while(!phase_2){
			yield return new WaitForFixedUpdate();
			if(isMouseDown){
				phase_2 = true;
			}
		}
		Destroy(ui);

		PlayerPrefs.SetInt("isTutorialComplete", 1);
		isTutorialComplete = true;
		
		// While isStart is true, WorldController.AddBlock keeps spawning zeroPartType blocks;
		// clearing it lets normal locations begin.
		GameController.instance.world.isStart = false;

	}
}
