/*
 * Plays the UI shop and touch clips through one shared AudioSource, reading the VolumeSound
 * preference on each call, so a new sound replaces the one playing.
 */
using UnityEngine;

public class ShotAudio : MonoBehaviour
{
    public AudioClip ShopClip;
    public AudioClip TouchClip;
    public AudioSource AudioUi;

    public ShotAudio()
    {

    }

    public void ShopSound()
    {
        AudioUi.clip = ShopClip;
        AudioUi.volume = PlayerPrefs.GetFloat("VolumeSound");
        AudioUi.Play();
    }

    public void TouchSound()
    {
        AudioUi.clip = TouchClip;
        AudioUi.volume = PlayerPrefs.GetFloat("VolumeSound");
        AudioUi.Play();
        
    }

}
