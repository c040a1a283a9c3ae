/*
 * Forms the base for towers that apply a subclass-defined effect to each in-range target every
 * attackInterval. Every affected object is recorded, and UndoAffect is called on each one when the
 * tower is destroyed. The attack audio is queued whenever it is not already playing, whether or
 * not there are targets.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Source.Scripts.MoveTools;

public abstract class SupportTower : BaseTower {
	protected List<GameObject> affectedList = new List<GameObject>();

	protected override void Execution () {
		if (Time.time >= _nextAttackTime && _targets.Count > 0) {
			for (int i = 0; i < _targets.Count; i++) {
				if (ValidateTarget (_targets [i])) {
					DoAffect (_targets [i]);
					AddToAffectedList (_targets [i]);
				}
			}
            // Adds one frame on top of the interval. At time 5, with an interval of 1 and a frame
            // of 0.02, the next pass comes at 6.02.
            _nextAttackTime = Time.time + Time.deltaTime + attackInterval;
		}
		if (audCont != null && audCont.CanBePlayed (AudioEvent.OnAttack) && !audCont.CheckForPlaying (AudioEvent.OnAttack)) {
			audCont.AddToQueue (AudioEvent.OnAttack);
		}
	}

	abstract protected void DoAffect (GameObject target);

	abstract protected void UndoAffect (GameObject target);

	/// <summary>
	/// Only the base check removes an entry; a target that fails only the range test stays in
	/// _targets.
	/// </summary>
	protected override bool ValidateTarget (GameObject target) {
		if (base.ValidateTarget (target) && Vector3.Distance(transform.position, target.transform.position) <= viewRadius + 0.5f) {
			return true;
		}

		return false;
	}

	protected void AddToAffectedList (GameObject target) {
		if (!affectedList.Contains (target)) {
			affectedList.Add (target);
		}
	}

	/// <summary>
	/// Undo is sent only to recorded objects that still pass ValidateTarget.
	/// </summary>
	protected override void OnDestroy () {
		base.OnDestroy ();
		foreach (GameObject target in affectedList) {
			UndoAffect (target);
		}
	}
}
