/*
 * Sets the attached Text to the entry whose language matches the system language, falling back to
 * the first entry, so langs must not be empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangTextUI : MonoBehaviour {
	Text nameTF;
	public LangTextUIPrefs[] langs;
	int langIndex;
    
	void Awake () {
		nameTF = GetComponent<Text>();
	}
	void Start () {
		nameTF.text = langs[0].text;
		foreach (LangTextUIPrefs lp in langs){
			if (Application.systemLanguage == lp.lang){
			nameTF.text = lp.text;
			}
		}
	}
}
[System.Serializable]
public class LangTextUIPrefs
{
	public SystemLanguage lang;
	public string text;
}
