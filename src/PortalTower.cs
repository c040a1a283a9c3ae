/*
 * Implements a bullet tower that copies teleportDistanse into its one-shot bullets, which must be
 * PortalBullet.
 */
using UnityEngine;

public class PortalTower : BulletTower
{
    public int teleportDistanse = 1;

    protected override void TuneUpOneShotBullet(Bullet bc, GameObject target)
    {
        base.TuneUpOneShotBullet(bc, target);
        PortalBullet bullet = (PortalBullet)bc;
        bullet.teleportDistanse = teleportDistanse;
    }
}
