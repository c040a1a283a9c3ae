/*
 * Implements a tower that deals damage through pooled bullets instead of hitting directly.
 * DoDamage takes a bullet from bulletPool, puts it at the target, copies attackPower, tunes it by
 * bullet subtype, then activates it and sends Place.
 */
using UnityEngine;

public class BulletTower : BaseTower {
    public Pool bulletPool;
    public float bulletRadius = 0.5f;

    protected override void DoDamage(GameObject target) {
        if (ValidateTarget(target)) {
            GameObject go = bulletPool.GetFromPool();
            go.transform.position = target.transform.position;
            Bullet bullet = go.GetComponent<Bullet>();
            bullet.attackPower = attackPower;

            // OneShotBullet is checked before SplashBullet. Any other bullet type receives only
            // attackPower.
            if (bullet is OneShotBullet) {
                TuneUpOneShotBullet(bullet, target);
            } else if (bullet is SplashBullet) {
                TuneUpSplashBullet(bullet);
            }

            go.SetActive(true);
            go.SendMessage("Place", SendMessageOptions.DontRequireReceiver);
        }
    }

    protected virtual void TuneUpOneShotBullet(Bullet bullet, GameObject target) {
        OneShotBullet bc = (OneShotBullet)bullet;
        bc.target = target;
        // OneShotBullet.Place passes this tower position to the monster to pick the spot where the
        // bullet lands.
        bc.outPosition = transform.position;
    }

    protected virtual void TuneUpSplashBullet(Bullet bullet) {
        SplashBullet bc = (SplashBullet)bullet;
        bc.targetTags = targetTags;
        bc.SetSplashRadius(bulletRadius);
    }
}
