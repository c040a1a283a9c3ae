/*
 * Serializable record pairing an event with a particle system and the seconds the FX queue waits
 * after playing it; playedCount is a runtime counter.
 */
using System;
using UnityEngine;

[Serializable]
public class FXSet
{
	public FXEvents ev;

	public ParticleSystem fx;

	public float waitSec;

	public int playedCount { get; set; }

	public FXSet(FXEvents ev, ParticleSystem fx, float waitSec)
	{
		this.ev = ev;
		this.fx = fx;
		this.waitSec = waitSec;
		playedCount = 0;
	}

	public FXSet(FXEvents ev, GameObject fxGO, float waitSec)
		: this(ev, fxGO.GetComponent<ParticleSystem>(), waitSec)
	{
	}

	/// <summary>
	/// Without a wait, the particle system's duration is used.
	/// </summary>
	public FXSet(FXEvents ev, ParticleSystem fx)
		: this(ev, fx, fx.duration)
	{
	}

	public FXSet(FXEvents ev, GameObject fxGO)
		: this(ev, fxGO.GetComponent<ParticleSystem>(), fxGO.GetComponent<ParticleSystem>().duration)
	{
	}

	public FXSet()
		: this(FXEvents.Null, new ParticleSystem(), 0f)
	{
	}
}
