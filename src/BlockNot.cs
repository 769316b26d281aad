using UnityEngine;

/// <summary>
/// The keyboard: one key sounds at a time, so a pressed key stops the previous one.
/// </summary>
public class BlockNot : MonoBehaviour {

	public GameObject curKey;

	public void SetSound (GameObject key) {
		if(curKey != null){
			curKey.GetComponent<AudioSource>().Stop();
		}
		curKey = key;
	}
}
