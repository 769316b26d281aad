using UnityEngine;

/// <summary>
/// Carries only the bonus type for this visual; it has no per-frame logic.
/// </summary>
public class VisualBonus : MonoBehaviour {

	public Bonus.BonusType type;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
