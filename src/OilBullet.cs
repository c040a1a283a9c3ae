/*
 * Implements a one-shot bullet that, after the normal damage, sends Slowdown with slowdownTime and
 * slowdownPercent to the same valid target.
 */
using UnityEngine;

public class OilBullet : OneShotBullet {
    public int slowdownPercent = 1;
    public float slowdownTime = 1;

    protected override void DoDamage(GameObject target) {
        if (ValidateTarget(target)) {
            base.DoDamage(target);
            target.SendMessage("Slowdown", new Message(gameObject, new TempExposure(slowdownTime, slowdownPercent)), SendMessageOptions.DontRequireReceiver);
        }
    }
}
