/*
 * A sliding menu panel that starts at bottomY. Clicking it tweens between topY and bottomY in 0.25
 * s with iTween. Close animates it down, while Hide snaps it down without a tween.
 */
using UnityEngine;

public class StartMenu : MonoBehaviour
{
    bool isOpen;

    public float topY;
    public float bottomY;

    // Use this for initialization
    void Start()
    {
        transform.localPosition = new Vector3(0, bottomY, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Hide()
    {
        transform.localPosition = new Vector3(0, bottomY, 0);

        isOpen = false;
    }

    public void Close()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("y", bottomY, "time", .25f, "easetype", iTween.EaseType.easeOutBack));
        isOpen = false;
    }

    void OnMouseDown()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("y", isOpen ? bottomY : topY, "time", .25f, "easetype", iTween.EaseType.easeOutBack));
        // The state flips at once, before the tween ends, so a quick second click reverses
        // direction.
        isOpen = !isOpen;
    }
}
