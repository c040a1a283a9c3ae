/*
 * Plays a looping playlist of background clips through one AudioSource. When a boss flag is set,
 * it fades the music out and then either swaps in the boss clip or stops. Update runs the fade
 * first and then refills the playlist whenever the source is idle, so background music comes back
 * once the boss clip ends or is stopped.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public List<AudioClip> BackgroungMusic;
    public AudioClip BossClip;
    public AudioSource Audio;
    private bool _bossIn;
    private bool _bossOut;
    private float _volume;

    private int _idMusic;

    public AudioManager()
    {
        
    }

    
// Use this for initialization
	void Start ()
	{
	    // The fade starts from this saved volume; if it is already 0.01 or lower, a boss switch
	    // skips the fade.
	    _volume = PlayerPrefs.GetFloat("VolumeMusic");
	}

    // Update is called once per frame
    void Update()
    {
        if (_bossIn)
        {
            if (_volume > 0.01)
            {
                // Lerp toward 0 with t = deltaTime*3 removes a fraction each frame: at 60 fps t is
                // 0.05, so the volume drops 5% per frame until it falls below 0.01.
                _volume = Mathf.Lerp(_volume, 0, Time.deltaTime*3);
                Audio.volume = _volume;
            }
            else
            {
                _bossIn = false;
                Audio.volume = PlayerPrefs.GetFloat("VolumeMusic");
                _volume = PlayerPrefs.GetFloat("VolumeMusic");
                Audio.clip = BossClip;
                Audio.Play();
            }
        }

        if (_bossOut)
        {
            if (_volume > 0.01)
            {
                _volume = Mathf.Lerp(_volume, 0, Time.deltaTime * 3);
                Audio.volume = _volume;
            }
            else
            {
                _bossOut = false;
                Audio.volume = PlayerPrefs.GetFloat("VolumeMusic");
                _volume = PlayerPrefs.GetFloat("VolumeMusic");
                // Stopping leaves the source idle, so PlayBackgroundMusic below starts the next
                // track in the same frame.
                Audio.Stop();
            }
        }
        PlayBackgroundMusic();
    }

    public void PlayBackgroundMusic()
    {
        if (!Audio.isPlaying)
        {
            // Past the last clip the index resets without playing, so the first clip starts one
            // frame later; with an empty list nothing ever plays.
            if (_idMusic < BackgroungMusic.Count)
            {
                Audio.clip = BackgroungMusic[_idMusic++];
                Audio.Play();
            }
            else
            {
                _idMusic = 0;
            }
        }
    }

    private void BossInScene()
    {
        _bossIn = true;
    }

    private void BossOutScene()
    {
        _bossOut = true;
    }

    public void StopMusic()
    {
        Audio.Stop();
    }
}
