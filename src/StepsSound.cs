using UnityEngine;

public class StepsSound : MonoBehaviour
{
    public AudioSource[] steps;

    public AudioSource[] slides;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnSlide()
    {
        // Picks a random source each time; an empty array throws.
        int index = Random.Range(0, slides.Length);
        slides[index].Play();
    }

    public void OnStep()
    {
        int index = Random.Range(0, steps.Length);
        steps[index].Play();
    }
}
