/*
 * Implements a boost that, during its lifetime, raises the attack power and shortens the attack
 * interval of in-range objects through the Nano support messages. It repeats its effect each
 * attackInterval after the attack FX and audio finish. The receiving tower ignores repeats while
 * its nano flag is on, so the bonus does not stack. Every affected object is remembered so the
 * effects can be withdrawn when the boost is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Source.Scripts.MoveTools;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts;

public class NanoBots : Boost {
    public float attackPowerUpPercent = 0;
    public float intervalPowerUpPercent = 0;
    /// <summary>
    /// Each object appears once, because AddToAffectedList checks before adding.
    /// </summary>
    List<GameObject> affectedList = new List<GameObject>();

    protected void DoAffect(GameObject target) {
        if (ValidateTarget(target)) {
            // The percentage in TempExposure is read by BaseTower as the exposure used to size the
            // bonus.
            target.SendMessage("NanoAttackPowerUp", new Message(gameObject, new TempExposure(attackInterval, attackPowerUpPercent)), SendMessageOptions.DontRequireReceiver);
            target.SendMessage("NanoIntervalPowerUp", new Message(gameObject, new TempExposure(attackInterval, intervalPowerUpPercent)), SendMessageOptions.DontRequireReceiver);
        }
    }

    void UndoAffect(GameObject target) {
        if (ValidateTarget(target)) {
            target.SendMessage("NanoAttackPowerDown", SendMessageOptions.DontRequireReceiver);
            target.SendMessage("NanoIntervalPowerDown", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Follows the same FX and audio gating as Boost.Execution, but applies support messages
    /// instead of damage.
    /// </summary>
    protected override void Execution() {
        if (_nextAttackTime <= Time.time) {
            if (!doDamage) {
                if (audCont != null && audCont.CanBePlayed(AudioEvent.OnAttack)) {
                    audCont.AddToQueue(AudioEvent.OnAttack);
                }
                if (fxCont != null && fxCont.CanBePlayed(FXEvents.OnAttack)) {
                    fxCont.AddToQueue(FXEvents.OnAttack);
                }
                doDamage = true;
            } else if (audCont == null || !audCont.CheckForPlaying(AudioEvent.OnAttack)) {
                if (fxCont == null || !fxCont.CheckForPlaying(FXEvents.OnAttack)) {
                    if (_targets.Count > 0) {
                        _nextAttackTime = Time.time + attackInterval;
                        doDamage = false;
                        for (int i = 0; i < _targets.Count; i++) {
                            if (ValidateTarget(_targets[i])) {
                                DoAffect(_targets[i]);
                                AddToAffectedList(_targets[i]);
                            }
                        }
                    }
                }
            }
        }
    }

    void AddToAffectedList(GameObject target) {
        if (!affectedList.Contains(target)) {
            affectedList.Add(target);
        }
    }

    /// <summary>
    /// Also requires the target to be within viewRadius + 0.5, which matches the trigger radius.
    /// Only a failed base check removes the target from _targets.
    /// </summary>
    protected override bool ValidateTarget(GameObject target) {
        if (base.ValidateTarget(target) && Vector3.Distance(transform.position, target.transform.position) <= viewRadius + 0.5f) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Boost.OnDestroy only unregisters the boost. The undo then sends Down messages only to
    /// affected objects that still pass ValidateTarget.
    /// </summary>
    protected sealed override void OnDestroy() {
        base.OnDestroy();
        foreach (GameObject target in affectedList) {
            UndoAffect(target);
        }
    }
}
