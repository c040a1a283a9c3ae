/*
 * Implements a boost whose damage is a Poison message with attackPower and a Slowdown lasting
 * attackInterval at slowDownPercent, sent to each valid target.
 */
using UnityEngine;
using Assets.Source.Scripts.MoveTools;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts;

public class ToxicBomb : Boost {
    public float slowDownPercent = 0;

    protected override void DoDamage(GameObject target) {
        if (ValidateTarget(target)) {
            target.SendMessage("Poison", new Message(gameObject, attackPower), SendMessageOptions.DontRequireReceiver);
            target.SendMessage("Slowdown", new Message(gameObject, new TempExposure(attackInterval, slowDownPercent)), SendMessageOptions.DontRequireReceiver);
        }
    }
}
