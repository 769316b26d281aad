/*
 * On OnChange, picks a random clip for the AudioSource; the integer Random.Range excludes
 * clips.Length, so every index is valid.
 */
using UnityEngine;

public class SoundChanger : MonoBehaviour
{
    public AudioClip[] clips;

    int curClipIndex;

    void OnChange()
    {
        curClipIndex++;
        audio.clip = clips[Random.Range(0, clips.Length)];
    }

    void Update()
    {

    }
}
