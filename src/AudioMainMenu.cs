using UnityEngine;

public class AudioMainMenu : MonoBehaviour
{
	public AudioSource Audio;
	public AudioClip   MainMenuClip;

	void Start ()
	{
		// A key that was never saved reads as 0.
		Audio.volume = PlayerPrefs.GetFloat("VolumeMusic");
	}

	void Update ()
	{
		// Restarting whenever the clip stops makes it loop endlessly.
		if( !Audio.isPlaying )
		{
			Audio.clip = MainMenuClip;
			Audio.Play ();
		}
	}
}
