/*
 * Static events that gameplay code raises through the singleton instance; each method invokes its
 * event only when it has subscribers. Because the events are static, they outlive any one
 * instance, and mission trackers remove themselves in OnDisable.
 */
using UnityEngine;

public class MissionsEventManager : MonoBehaviour {
	

	public delegate void CompleteRunAction();
	public static event CompleteRunAction OnCompleteRun;

	public delegate void JumpAction();
	public static event JumpAction OnJump;

	public delegate void CollectAction(Bonus.BonusType getType);
	public static event CollectAction OnCollect;

	public delegate void TrapAction();
	public static event TrapAction OnTrap;

	public delegate void StartRunAction();
	public static event StartRunAction OnStartRun;

	public delegate void ReviveAction();
	public static event ReviveAction OnRevive;

	public static MissionsEventManager instance;
	
	void Awake () {
		instance = this;
	}

	public void OnCompleteRunAction () {
		if(OnCompleteRun != null) {
			OnCompleteRun();
		}
	}

	public void OnJumpAction () {
		if(OnJump != null) {
			OnJump();
		}
	}

	/// <summary>
	/// OnCollect carries the bonus type, so each tracker filters for the types it counts.
	/// </summary>
	public void OnCollectAction (Bonus.BonusType getType) {
		if(OnCollect != null) {
			OnCollect(getType);
		}
	}


	public void OnTrapAction () {
		if(OnTrap != null) {
			OnTrap();
		}
	}

	public void OnStartRunAction () {
		if(OnStartRun != null) {
			OnStartRun();
		}
	}

	public void OnReviveAction () {
		if(OnRevive != null) {
			OnRevive();
		}
	}
}
