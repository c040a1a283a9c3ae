/*
 * Implements an area tower that strikes every target at once each attackInterval, dealing base
 * damage and a full stop through Slowdown at 100 percent for stopTime, then vibrating the device.
 * The first strike waits one interval after placement. The attack animation starts near the end of
 * the audio, and damage is dealt once both the audio and the FX have stopped.
 */
using UnityEngine;

public class SeismicTower : BaseTower
{
    public float stopTime = 1f;

	protected override void Place(){
        base.Place();
		_nextAttackTime = Time.time + attackInterval; // delay befopre 1r attack
	}

	protected override void DoDamage(GameObject target){
		if (ValidateTarget(target))
		{
			base.DoDamage(target);
            // A percentage of 100 with stopTime halts the target for that long.
            target.SendMessage("Slowdown", new Message(gameObject, new TempExposure(stopTime, 100)),
                SendMessageOptions.DontRequireReceiver);
			if (fxCont != null && fxCont.CanBePlayed(FXEvents.OnDamage)) 
			{
				fxCont.AddToQueue(FXEvents.OnDamage);
			} 
			// Through LateRemoveFromTargets, the target is dropped here only when
			// lateRemoveFromTargets is set.
			LateRemoveFromTargets (target);
			Vibration ();
		}
	}
	
	protected override void Execution()
	{
		if (_nextAttackTime <= Time.time && _targets.Count > 0)
		{
			if (!doDamage)
			{
				if (audCont != null && audCont.CanBePlayed(AudioEvent.OnAttack))
				{
					audCont.AddToQueue(AudioEvent.OnAttack);
				}
				if (fxCont != null && fxCont.CanBePlayed(FXEvents.OnAttack)) {
                   fxCont.AddToQueue (FXEvents.OnAttack);
				}
				doDamage = true;
			}
			else
			{
                // Starts the attack animation when no more than 1 second is left before the next
                // audio track. The playing check stops it from restarting while it is already
                // playing.
                if (audCont.timeRestToNextTrack <= 1 && !_body.animation.IsPlaying("tower_seism_attack"))
                {
                    _body.animation.Play("tower_seism_attack", AnimationPlayMode.Mix);
                    _body.animation.PlayQueued("tower_seism_idle");
                }
				// Unlike the base class, this path uses audCont and fxCont without null checks, so
				// both controllers must exist.
				if (!audCont.CheckForPlaying(AudioEvent.OnAttack) && !fxCont.CheckForPlaying(FXEvents.OnAttack))
				{
					_nextAttackTime = Time.time + attackInterval;
					doDamage = false;
						for (int i = 0; i < _targets.Count; i++)
						{
							if (ValidateTarget(_targets[i]))
							{
								DoDamage(_targets[i]);
							}
							else
							{
								// ValidateTarget removed the failed entry, so the same index is
								// checked again for the element that shifted into it.
								i--;
							}
					}
				}
			}
		}
	}

	/// <summary>
	/// Death messages are ignored, and dead targets are dropped when validation fails in Execution.
	/// </summary>
	protected override void DieBackMessage(Message msg){
		//Ignore
	}

	void Vibration(){
		Handheld.Vibrate ();
	}
}
