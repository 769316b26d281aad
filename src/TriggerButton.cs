using UnityEngine;

public class TriggerButton : SimpleButton
{
	public Sprite mode1;
	public Sprite mode2;
	
	public SpriteRenderer renderer;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Swaps between the two sprites each time it is tapped.
	/// </summary>
	protected override void OnMouseUpAsButton()
	{
		base.OnMouseUpAsButton();
		
		if(renderer.sprite == mode1)
			renderer.sprite = mode2;
			
		else
			renderer.sprite = mode1;
	}
}
