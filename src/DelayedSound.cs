/*
 * Read-only holder for an audio clip and a delay value; the delay is zero when the constructor is
 * called without one.
 */
using UnityEngine;

public class DelayedSound
{
	private AudioClip _clip;
	private float _delay;
	
	public DelayedSound (AudioClip clip, float delay = 0)
	{
		_delay = delay;
		_clip = clip;
	}

	public AudioClip clip{
		get{
			return _clip;
		}
	}

	public float delay
	{
		get
		{
			return _delay;
			
		}
	}
}
