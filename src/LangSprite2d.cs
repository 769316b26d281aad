using UnityEngine;

public class LangSprite2d : MonoBehaviour {

	public LangPrefs[] langs;

	// Use this for initialization
	void Start () 
    {
		// First entry is the fallback; a later entry matching the system language wins, the last
		// one if several match.
		GetComponent<SpriteRenderer>().sprite = langs[0].sprite;
		foreach (LangPrefs lp in langs)
		{
			if (Application.systemLanguage == lp.lang)
			{
				GetComponent<SpriteRenderer>().sprite = lp.sprite;
			}
		}
	}
	// Update is called once per frame
	void Update () 
    {
	
	}
}

[System.Serializable]
public class LangPrefs
{
	public SystemLanguage lang;
	public Sprite sprite;
}
