// custom font joner
using System;
using UnityEngine;

/// <summary>
/// Draws a string as a row of sprite glyphs, each found by matching a character to a sprite name in
/// fontSprites.
/// </summary>
public class TextLabel : MonoBehaviour
{
	public enum TextFieldAlign
	{
		LEFT = 0,
		CENTER = 1, 
		RIGHT = 2
	}
	
	public TextFieldAlign align = TextFieldAlign.CENTER;
	
	public Sprite[] fontSprites;
	
	public string defText = string.Empty;
	
	public int spritesLayerOrder = 1;
		
	[HideInInspector]
	public float summWidth;
	
	public GameObject spritePrefab;
	
	GameObject digitsConteiner;
	
	SpriteRenderer spriteRenderer;
	
	string[] names;
	
	// Use this for initialization
	void Start ()
	{
		if(defText != string.Empty)
		{
		}
		
		spriteRenderer = GetComponent<SpriteRenderer>();
		if( spriteRenderer != null)
			spriteRenderer.sprite = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public Sprite GetChar(string charName)
	{
		
		
		// Builds the name cache once on first use; fontSprites changed after that are not re-read.
		if(names == null)
		{
			names = new string[fontSprites.Length];
			for(int i = 0; i < names.Length; i++)
			{
				names[i] = fontSprites[i].name;	
			}
		}

		// A character with no sprite of that name gives index -1, which throws.
		Sprite sprite = fontSprites[Array.IndexOf(names, charName)];
		
		return sprite;
	}
	
	public void SetText(string wordStr)
	{
		print("SetText" + wordStr);
		
		wordStr = String.Empty + wordStr;
		
		// Each call discards the previous glyph container and builds a fresh one under this
		// object.
		Destroy(digitsConteiner);
		digitsConteiner = new GameObject("Word");
		digitsConteiner.transform.parent = this.transform;
		digitsConteiner.transform.localScale = new Vector3(1, 1, 1);
		digitsConteiner.transform.localPosition = Vector3.zero;
		
		summWidth = 0;
		
		foreach(char oneDigit in wordStr)
		{
			float curWidth = 0;
			
			if(oneDigit == ' ')
			{		
				// A space adds 0.3 units of gap with no sprite.
				curWidth = 30 / 100f;
				summWidth += curWidth;	
			}
			
			else
			{
				GameObject spriteObj = Instantiate(spritePrefab) as GameObject;
				SpriteRenderer curDigit = spriteObj.GetComponent<SpriteRenderer>();

				curDigit.sprite = GetChar(oneDigit.ToString());
				curDigit.sortingOrder = spritesLayerOrder;

				if(spriteRenderer != null)
					curDigit.color = spriteRenderer.color;
				
				curDigit.transform.parent = digitsConteiner.transform;	
				curDigit.transform.localScale = new Vector3(1, 1, 1);
				
				// Glyph width in pixels plus 20% spacing, divided by 100; for example, a 50 px
				// glyph advances by 0.6 units.
				curWidth = curDigit.sprite.rect.width;
				
				curWidth += curWidth*.2f;
				
				curWidth /= 100;
				
				curDigit.transform.localPosition = Vector3.right * summWidth;
				
				summWidth += curWidth;
			}
			
			
			// Alignment is recomputed after every character; CENTER shifts the container left by
			// half the total width, and LEFT keeps it at zero.
			if(align == TextFieldAlign.CENTER)
				digitsConteiner.transform.localPosition = new Vector2(-summWidth/2, 0);
					
			else if(align == TextFieldAlign.RIGHT)
				digitsConteiner.transform.localPosition = new Vector2(-summWidth + curWidth, 0);
		}
	}
}
