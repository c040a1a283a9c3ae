/*
 * Implements a bullet tower whose one-shot bullets are tuned as OilBullet, with the tower's attack
 * interval used as the slowdown time.
 */
using UnityEngine;

public class OilTower : BulletTower {
    public int slowdownPercent = 1;

    protected override void TuneUpOneShotBullet(Bullet bc, GameObject target) {
        base.TuneUpOneShotBullet(bc, target);
        // The cast requires the pool's one-shot bullets to be OilBullet.
        OilBullet bullet = (OilBullet)bc;
        bullet.slowdownPercent = slowdownPercent;
        bullet.slowdownTime = attackInterval;
    }
}
