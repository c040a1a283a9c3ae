/*
 * Implements a timed effect that is placed like a tower but skips grid occupancy and TowersStore,
 * registering in BoostsStore instead. It starts acting at once on placement and destroys itself
 * when lifeTime has passed. Unlike BaseTower, its Execution applies one attack phase to every
 * target in _targets, not only the first.
 */
using UnityEngine;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts;

public class Boost : BaseTower {
    public float lifeTime = 10;

    public float deathTime { get; set; }

    /// <summary>
    /// Does not call BaseTower.Place, so no ground cell is marked and creeps are not re-pathed.
    /// </summary>
    protected override void Place() {
        BoostsStore.AddBoost(gameObject);
        SetViewRadius(viewRadius);
        if (audCont != null && audCont.CanBePlayed(AudioEvent.OnPlace)) {
            audCont.AddToQueue(AudioEvent.OnPlace);
        }
        if (fxCont != null && fxCont.CanBePlayed(FXEvents.OnPlace)) {
            fxCont.AddToQueue(FXEvents.OnPlace);
        }
        // Placed at time 3 with lifeTime 10, the boost self-destroys on the first frame after 13.
        deathTime = Time.time + lifeTime;
        placed = true;
        startAction = true;
    }

    protected void CheckLifeTime() {
        if (Time.time > deathTime) {
            SelfDestroy(gameObject);
        }
    }

    /// <summary>
    /// base.Update runs Execution before the lifetime check.
    /// </summary>
    protected void Update() {
        base.Update();
        if (startAction && placed) {
            CheckLifeTime();
        }
    }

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
                        // ValidateTarget removes a failed entry, which shifts the next element
                        // into index i, so i is decremented to visit that element.
                        for (int i = 0; i < _targets.Count; i++) {
                            if (ValidateTarget(_targets[i])) {
                                DoDamage(_targets[i]);
                                LateRemoveFromTargets(_targets[i]);
                            } else {
                                i--;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does not call BaseTower.OnDestroy, because Place never took a grid cell or entered
    /// TowersStore.
    /// </summary>
    protected override void OnDestroy() {
        BoostsStore.DelBoost(gameObject);
    }
}
