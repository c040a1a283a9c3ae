using UnityEngine;

public class AudioMainMenu : MonoBehaviour
{
	public AudioSource Audio;
	public AudioClip   MainMenuClip;

	void Start ()
	{
		// A key that was never saved reads as 0.5, the default that SetSystemPref shows.
		Audio.volume = PlayerPrefs.GetFloat("VolumeMusic", 0.5f);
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
