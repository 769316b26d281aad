using UnityEngine;

/// <summary>
/// The chasing hands; the player crashes on touching an object with this tag.
/// </summary>
public class AngryHands : MonoBehaviour {

	public static string tagName = "Hands";
}
