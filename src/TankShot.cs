/*
 * Implements a single-use area blast placed as a boost. Execution first queues the attack FX and
 * audio, then, once they have finished, damages every current target one time and destroys itself.
 * When it is destroyed, the extra FX are scattered at random points around it. Damage is sent as
 * SetDamagePercent: targets whose tag is in extraTags receive attackPowerExtra, and all others
 * receive attackPower.
 */
using UnityEngine;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts.MoveTools;

public class TankShot : Boost {
    public float attackPowerExtra = 0;
    public UnitTags[] extraTags;
    public FXSet[] extraFX;
    /// <summary>
    /// Set before damage is dealt, so the blast runs only once even though Execution runs each
    /// frame.
    /// </summary>
    bool _splashed = false;

    protected override void Execution() {
        if (!_splashed) {
            if (!doDamage) {
                // This first check uses audCont without a null test, so the controller must exist.
                if (audCont.CanBePlayed(AudioEvent.OnAttack)) {
                    audCont.AddToQueue(AudioEvent.OnAttack);
                }
                if (fxCont != null && fxCont.CanBePlayed(FXEvents.OnAttack)) {
                    fxCont.AddToQueue(FXEvents.OnAttack);
                }
                doDamage = true;
            } else if (audCont == null || !audCont.CheckForPlaying(AudioEvent.OnAttack)) { //не нначинать пока не воспроизведеться предыдущий
                if (fxCont == null || !fxCont.CheckForPlaying(FXEvents.OnAttack)) {
                    _splashed = true;
                    // Loops over a copy, because ValidateTarget inside DoDamage can remove entries
                    // from _targets.
                    foreach (GameObject target in _targets.ToArray()) {
                        DoDamage(target);
                    }
                    SelfDestroy(gameObject);
                }
            }
        }
    }

    protected override void SelfDestroy(GameObject killer) {
        base.SelfDestroy(killer);
        if (extraFX != null && fxCont != null) { //splash
            foreach (FXSet fx in extraFX) {
                // X and z are offset at random within plus or minus viewRadius, and y keeps the
                // effect's own height. With viewRadius 2, effects land in a 4 by 4 square around
                // the blast.
                Vector3 pose = new Vector3(transform.position.x + UnityEngine.Random.Range(-viewRadius, viewRadius), fx.fx.transform.position.y, transform.position.z + UnityEngine.Random.Range(-viewRadius, viewRadius));
                fx.fx.transform.position = pose;
                fxCont.AddSetToQueue(fx);
            }
        }
    }

    protected override void DoDamage(GameObject target) {
        if (ValidateTarget(target)) {
            // The first matching extra tag decides the value and returns, so only one message is
            // sent.
            foreach (var tag in extraTags) {
                if (tag.ToString() == target.tag) {
                    target.gameObject.SendMessage("SetDamagePercent", new Message(gameObject, attackPowerExtra), SendMessageOptions.DontRequireReceiver);
                    return;
                }
            }
            target.gameObject.SendMessage("SetDamagePercent", new Message(gameObject, attackPower), SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Deaths are not tracked, because the splash passes over targets that fail validation.
    /// </summary>
    protected override void DieBackMessage(Message msg) {
        //Ignore
    }
}
