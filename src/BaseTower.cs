/*
 * Implements a placeable tower on top of Unit. Place marks the tower's grid cell as occupied in
 * Const.GroundArray, registers the tower in TowersStore and asks creeps to re-path, and OnDestroy
 * undoes these steps. A trigger collider sized from viewRadius collects objects with matching tags
 * into _targets. Once startAction and placed are both set, each Update runs Execution, which turns
 * the head toward the first target and attacks only when the turn has settled. Support messages
 * add or scale temporary modifiers, and each modifier keeps an on-flag so a repeated message does
 * not stack.
 */
using UnityEngine;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts.MoveTools;
using Assets.Source.Scripts;
using System.Collections.Generic;
using System;

/// <summary>
/// Attacks run in two phases across frames: the first call queues the attack FX and audio and sets
/// doDamage, and a later call deals the damage once those effects have finished.
/// </summary>
public class BaseTower : Unit {
    /// <summary>
    /// SetViewRadius turns this value into the trigger size during Awake, adding 0.5.
    /// </summary>
    public float viewRadius = 1; //atack zone
    public float attackInterval = 1; //atack interval
    /// <summary>
    /// Place copies attackInterval into this field, so it keeps the interval before any speed
    /// support; GetTrueAttackInterval returns it.
    /// </summary>
    public float baseAttackInterval = 1; //after modificaion
    public int level = 1;

    protected TowerView _activeView;
    protected List<TowerView> _views = new List<TowerView>();

    protected List<GameObject> _targets = new List<GameObject>();
    protected float _nextAttackTime;
    /// <summary>
    /// placed gates Execution in Update and the cleanup in OnDestroy. LateRemoveFromTargets acts
    /// only when lateRemoveFromTargets is true, and it resets the flag.
    /// </summary>
    protected bool placed = false, lateRemoveFromTargets = false;
    /// <summary>
    /// Each support pair stores whether the effect is on and the exact amount applied, so the
    /// matching Down method can remove that same amount.
    /// </summary>
    public bool _powerSupportOn;
    public float _powerSupportEffect;
    public bool _speedSupportOn;
    public float _speedSupportEffect;
    public bool _nanoPowerSupportOn;
    public float _nanoPowerSupportEffect;
    public bool _nanoSpeedSupportOn;
    public float _nanoSpeedSupportEffect;

    protected override void Place() {
        base.Place();
        placed = true;
        baseAttackInterval = attackInterval;
        // Marks the tower's cell as taken in the shared ground grid that creeps route over.
        Position2 pos = PositionTools.WorldToPosition(transform.position);
        Const.GroundArray[pos.X, pos.Y] = true;
        TowersStore.AddTower(gameObject);

        // Each creep whose current cell CrossCheck.CheckInCell accepts is told to rebuild its path
        // from that cell. Creeps without a SetPath handler are skipped silently.
        foreach (var creep in CreepsStore.Creeps) {
            GameObject go = creep.Go;
            if (go != null)
                if (CrossCheck.CheckInCell(PositionTools.WorldToPosition(go.transform.position))) {
                    go.SendMessage("SetPath", PositionTools.WorldToPosition(go.transform.position), SendMessageOptions.DontRequireReceiver);
                }
        }
    }
    /// <summary>
    /// Returns _baseAttackPower. Only level changes alter it, while support gains are added to
    /// attackPower alone.
    /// </summary>
    public float GetTrueAttackPower() {
        return _baseAttackPower;
    }

    public float GetTrueAttackInterval() {
        return baseAttackInterval;
    }

    /// <summary>
    /// Collects the child views first, so that SetViewByLevel has a list to choose from.
    /// </summary>
    protected override void GetMyBody() {
        GetViews(transform);
        SetViewByLevel(level);
    }

    /// <summary>
    /// Scans only direct children, in child order.
    /// </summary>
    protected void GetViews(Transform parent) {
        for (int count = 0; count < parent.childCount; count++) {
            TowerView view = parent.GetChild(count).GetComponent<TowerView>();
            if (view != null) {
                _views.Add(view);
            }
        }
    }

    /// <summary>
    /// Each view whose initLevel is at most level is activated in turn, and SetActiveView hides the
    /// previous one, so the last qualifying view in child order stays visible. For example, with
    /// views at initLevels 1, 2 and 3 and level 2, view 2 ends active and view 3 is hidden. If no
    /// view qualifies, the last view is used. An empty list changes nothing.
    /// </summary>
    protected void SetViewByLevel(int level) {
        if (_views.Count > 0) {
            bool isActive = false;

            foreach (var view in _views) {
                if (level >= view.initLevel) {
                    SetActiveView(view);
                    isActive = true;
                } else {
                    view.gameObject.SetActive(false);
                }
            }
            if (!isActive) {
                SetActiveView(_views[_views.Count - 1]);
            }
        }
    }

    /// <summary>
    /// Head, Body and the FX controller are taken again from the new view, so that rotation and
    /// effects follow the model that is showing.
    /// </summary>
    protected void SetActiveView(TowerView view) {
        if (_activeView != null) {
            _activeView.gameObject.SetActive(false);
        }
        _activeView = view;
        _activeView.gameObject.SetActive(true);
        _head = GetBodyPart(_activeView.transform, "Head");
        _body = GetBodyPart(_activeView.transform, "Body");
        fxCont = _activeView.gameObject.GetComponent<FXController>();
    }

    /// <summary>
    /// msg.data is a percentage of the current base power. For example, 20 at power 50 adds 0.2 *
    /// 50 = 10, giving 60 as the new base; an active support gain stays on top of it.
    /// </summary>
    protected virtual void LevelUp(Message msg) {
        float gain = (float)msg.data * 0.01f * GetTrueAttackPower();
        attackPower += gain;
        _baseAttackPower += gain;
        level += 1;
        SetViewByLevel(level);
        audCont.AddToQueue(AudioEvent.OnUpgrade);
    }

    /// <summary>
    /// The loss is a percentage of the current base power, so a level up followed by a level down
    /// does not restore the start value. For example, 50 raised by 20% gives 60, and lowering 60 by
    /// 20% gives 48.
    /// </summary>
    protected virtual void LevelDown(Message msg) {
        float loss = (float)msg.data * 0.01f * GetTrueAttackPower();
        attackPower -= loss;
        _baseAttackPower -= loss;
        level -= 1;
        SetViewByLevel(level);
    }

    /// <summary>
    /// Flattens the target to y = 0 and turns the head by at most rotateSpeed * deltaTime * 5
    /// radians per frame, keeping the head's own forward y.
    /// </summary>
    protected override void LookAt(Vector3 target) {
        if (_head != null) {
            Vector3 vecToForvard = new Vector3();
            Vector3 newForvard = new Vector3();

            var vecToTarget = new Vector3(target.x, 0, target.z);

            float maxRadiansDelta = 0F;

            if (_head.transform != transform) {
                vecToForvard = vecToTarget - _head.transform.position;
                maxRadiansDelta = (rotateSpeed * Time.deltaTime) * 5;

                newForvard = Vector3.RotateTowards(_head.transform.forward, vecToForvard, maxRadiansDelta, 0);
                _head.transform.rotation = Quaternion.LookRotation(new Vector3(newForvard.x, _head.transform.forward.y, newForvard.z));
            }
            // The aim tolerance in degrees grows with distance. For a target 4 units away, an
            // angle under 2 degrees counts as aimed and clears _rotating, which lets Execution
            // attack.
            if (Vector3.Angle(vecToForvard, newForvard) < Vector3.Distance(_head.transform.position, vecToTarget) * 0.5) {
                _rotating = false;
            } else {
                _rotating = true;
            }
            _prevForvard = _head.transform.forward;
        }
    }

    /// <summary>
    /// A target is added once, and only when its tag equals the name of one of the targetTags.
    /// </summary>
    protected virtual void AddToTargets(GameObject target) {
        if (!_targets.Contains(target)) {
            for (int i = 0; i < targetTags.Length; i++) {
                if (target.tag == targetTags[i].ToString()) {
                    _targets.Add(target);
                }
            }
        }
    }

    /// <summary>
    /// If the removed object is the current first target, doDamage is cleared, so an attack already
    /// in progress restarts its FX and audio phase on the next target.
    /// </summary>
    protected virtual void RemoveFromTargets(GameObject target) {
        if (_targets != null && _targets.Count > 0) {
            if (_targets[0] == target) {
                doDamage = false;
            }
            _targets.Remove(target);
        }
    }

    /// <summary>
    /// A missing audio or FX controller counts as finished, so damage is then not held back by that
    /// controller.
    /// </summary>
    protected override void Attack(GameObject target) {
        if (ValidateTarget(target) && _nextAttackTime <= Time.time) {
            if (!doDamage) {
                if (fxCont != null && fxCont.CanBePlayed(FXEvents.OnAttack)) {
                    fxCont.AddToQueue(FXEvents.OnAttack);
                }
                if (audCont != null && audCont.CanBePlayed(AudioEvent.OnAttack)) {
                    audCont.AddToQueue(AudioEvent.OnAttack);
                }
                doDamage = true;
            } else if (audCont == null || !audCont.CheckForPlaying(AudioEvent.OnAttack)) {
                if (fxCont == null || !fxCont.CheckForPlaying(FXEvents.OnAttack)) {
                    // The next attack is timed from the moment of damage. With an interval of 1.5
                    // at time 10, the next attack can start at 11.5.
                    _nextAttackTime = Time.time + attackInterval;
                    doDamage = false;

                    DoDamage(target);

                    LateRemoveFromTargets(target);
                }
            }
        }
    }

    /// <summary>
    /// Only _targets[0] is engaged. A target that fails validation is dropped here, and the next
    /// one is taken up on a later frame.
    /// </summary>
    protected virtual void Execution() {
        if (_targets.Count > 0) {
            if (ValidateTarget(_targets[0])) {
                LookAt(_targets[0].transform.position);
                if (!_rotating) {
                    Attack(_targets[0]);
                }
            }
        } else {
            // With no targets, the head turns toward a point one unit along -x from the body.
            LookAt(new Vector3(_body.transform.position.x - 1, _body.transform.position.y, _body.transform.position.z));
        }
    }

    /// <summary>
    /// The bonus is exposure percent of the current attackPower, rounded to 2 decimals. For
    /// example, exposure 15 on power 40 adds 6. While the flag is on, further calls are ignored.
    /// </summary>
    public void AttackPowerUp(Message msg) {
        if (!_powerSupportOn) {
            TempExposure temp = (TempExposure)msg.data;
            _powerSupportEffect = (float)Math.Round((temp.exposure * 0.01f) * attackPower, 2);
            attackPower += _powerSupportEffect;
            _powerSupportOn = true;
        }
    }

    /// <summary>
    /// Subtracts the amount stored at power-up, not a newly computed one.
    /// </summary>
    public void AttackPowerDown() {
        if (_powerSupportOn) {
            attackPower -= _powerSupportEffect;
            _powerSupportOn = false;
        }
    }

    /// <summary>
    /// Works like AttackPowerUp, but with its own flag and amount, so one bonus of each kind can be
    /// active at once.
    /// </summary>
    public void NanoAttackPowerUp(Message msg) {
        if (!_nanoPowerSupportOn) {
            TempExposure temp = (TempExposure)msg.data;
            _nanoPowerSupportEffect = (float)Math.Round((temp.exposure * 0.01f) * attackPower, 2);
            attackPower += _nanoPowerSupportEffect;
            _nanoPowerSupportOn = true;
        }
    }

    public void NanoAttackPowerDown() {
        if (_nanoPowerSupportOn) {
            attackPower -= _nanoPowerSupportEffect;
            _nanoPowerSupportOn = false;
            _nanoPowerSupportEffect = 0;
        }
    }

    /// <summary>
    /// The multiplier is 1 / (1 + exposure / 100). Exposure 25 gives 0.8, which turns an interval
    /// of 2 into 1.6, and IntervalPowerDown divides by 0.8 to return to 2.
    /// </summary>
    public void IntervalPowerUp(Message msg) {
        if (!_speedSupportOn) {
            TempExposure temp = (TempExposure)msg.data;
            _speedSupportEffect = 1 / (1 + temp.exposure * 0.01f);
            attackInterval = attackInterval * _speedSupportEffect;
            _speedSupportOn = true;
        }
    }

    public void IntervalPowerDown() {
        if (_speedSupportOn) {
            attackInterval = attackInterval / _speedSupportEffect;
            _speedSupportOn = false;
        }
    }

    /// <summary>
    /// The two speed effects only multiply and divide attackInterval, so they can be removed in
    /// either order and the interval still comes back.
    /// </summary>
    public void NanoIntervalPowerUp(Message msg) {
        if (!_nanoSpeedSupportOn) {
            TempExposure temp = (TempExposure)msg.data;
            _nanoSpeedSupportEffect = 1 / (1 + temp.exposure * 0.01f);
            attackInterval = attackInterval * _nanoSpeedSupportEffect;
            _nanoSpeedSupportOn = true;
        }
    }

    public void NanoIntervalPowerDown() {
        if (_nanoSpeedSupportOn) {
            attackInterval = attackInterval / _nanoSpeedSupportEffect;
            _nanoSpeedSupportOn = false;
            _nanoSpeedSupportEffect = 0;
        }
    }

    /// <summary>
    /// A target that fails the base check is also removed from _targets. Callers that loop over
    /// _targets must allow for the list shrinking under them.
    /// </summary>
    protected override bool ValidateTarget(GameObject target) {
        if (base.ValidateTarget(target)) {
            return true;
        }
        RemoveFromTargets(target);
        return false;
    }

    /// <summary>
    /// Validates again, because the target may have become invalid during the FX and audio phase.
    /// </summary>
    protected override void DoDamage(GameObject target) {
        if (ValidateTarget(target)) {
            base.DoDamage(target);
        }
    }

    protected override void Awake() {
        base.Awake();
        SetViewRadius(viewRadius);
    }

    /// <summary>
    /// The trigger is grown by 0.5. A radius of 2 gives a sphere radius of 2.5, or a box 5 units on
    /// each side.
    /// </summary>
    public void SetViewRadius(float radius) {
        collider.isTrigger = true;
        if (collider is SphereCollider)
            gameObject.GetComponent<SphereCollider>().radius = radius + 0.5f; //for correct work with pathback
        else if (collider is BoxCollider) //support flying target
            gameObject.GetComponent<BoxCollider>().size = new Vector3((radius + 0.5f) * 2, (radius + 0.5f) * 2, (radius + 0.5f) * 2);  //support flying target
    }

    protected virtual void OnTriggerEnter(Collider target) {
        AddToTargets(target.gameObject);
    }

    protected virtual void OnTriggerExit(Collider target) {
        RemoveFromTargets(target.gameObject);
    }

    protected override void Update() {
        base.Update();
        if (startAction && placed) {
            Execution();
        }
    }

    /// <summary>
    /// Mirrors Place: it frees the grid cell only when the position lies within the array bounds,
    /// then unregisters the tower and re-paths the affected creeps. Towers never placed skip all of
    /// this.
    /// </summary>
    protected virtual void OnDestroy() {
        if (placed) {
            if (PositionTools.WorldToPosition(gameObject.transform.position).X < Const.GroundArray.GetLength(0) && PositionTools.WorldToPosition(gameObject.transform.position).X >= 0 && PositionTools.WorldToPosition(gameObject.transform.position).Y < Const.GroundArray.GetLength(1) && PositionTools.WorldToPosition(gameObject.transform.position).Y >= 0)
                Const.GroundArray[PositionTools.WorldToPosition(gameObject.transform.position).X, PositionTools.WorldToPosition(gameObject.transform.position).Y] = false;
            TowersStore.DelTower(gameObject);
            foreach (var creep in CreepsStore.Creeps) {
                GameObject go = creep.Go;
                if (go != null)
                    if (CrossCheck.CheckInCell(PositionTools.WorldToPosition(go.transform.position))) {
                        go.SendMessage("SetPath", PositionTools.WorldToPosition(go.transform.position), SendMessageOptions.DontRequireReceiver);
                    }
            }
        }
    }

    /// <summary>
    /// Acts only while lateRemoveFromTargets is set, and clears the flag so the removal happens
    /// once.
    /// </summary>
    protected void LateRemoveFromTargets(GameObject target) {
        if (lateRemoveFromTargets) {
            lateRemoveFromTargets = false;
            RemoveFromTargets(target);
        }
    }

    /// <summary>
    /// The sender of a death message is dropped from _targets.
    /// </summary>
    protected override void DieBackMessage(Message msg) {
        RemoveFromTargets(msg.sender);
    }
}
