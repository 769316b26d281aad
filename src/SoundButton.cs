/*
 * On an OnPress message, reports itself to keyBoard if one is set, plays its AudioSource and
 * alternates between two animator states.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
    Animator anim;

    public BlockNot keyBoard;

    Vector3 prevY;
    Vector3 defScale;

    int playCounter;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void OnPress()
    {
        if (keyBoard != null)
            keyBoard.SetSound(gameObject);

        audio.Play();
        Animate();
    }

    void Animate()
    {
        playCounter++;
        // The first press makes the counter 1, which is odd, so it plays anim2, then anim, and so
        // on.
        if(playCounter % 2 == 0)
            anim.Play("anim");

        else
            anim.Play("anim2");
    }

    void Update()
    {
    }

    void OnEnable()
    {
        audio.loop = false;
    }
}
