/*
 * Implements a support tower whose effect sends IntervalPowerUp with intervalPowerUpPercent to
 * each valid target, and IntervalPowerDown when it is undone.
 */
using UnityEngine;

public class PhaseTower : SupportTower {
    public float intervalPowerUpPercent = 1;

	protected override void DoAffect (GameObject target) {
		if (ValidateTarget (target))  {
            target.gameObject.SendMessage("IntervalPowerUp",
                new Message(gameObject, new TempExposure(attackInterval, intervalPowerUpPercent)), SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override void UndoAffect(GameObject target){
		if (ValidateTarget (target)) {
            target.gameObject.SendMessage("IntervalPowerDown", SendMessageOptions.DontRequireReceiver);
		}
	}
}
