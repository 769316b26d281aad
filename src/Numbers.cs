using UnityEngine;

/// <summary>
/// Digit counter: redraws its sprite-font text only when the value changes.
/// </summary>
public class Numbers : TextLabel {

	public string digits;

	public void DrawDigits (string value) {
		if(value == digits){
			return;
		}
		digits = value;
		SetText(value);
	}
}
