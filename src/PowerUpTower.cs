/*
 * Implements a support tower whose effect sends AttackPowerUp with powerUpPercent to each valid
 * target. The receiving tower ignores it while its power flag is on, and AttackPowerDown withdraws
 * the effect.
 */
using UnityEngine;
using Assets.Source.Scripts.MoveTools;
using Assets.Source.Scripts.HelpTools;
using Assets.Source.Scripts;

public class PowerUpTower : SupportTower {
    public float powerUpPercent = 1;

	protected override void DoAffect (GameObject target) {
		if (ValidateTarget (target))  {
            target.gameObject.SendMessage("AttackPowerUp", new Message(gameObject, new TempExposure(attackInterval, powerUpPercent)), SendMessageOptions.DontRequireReceiver);
        }
	}

	protected override void UndoAffect(GameObject target){
		if (ValidateTarget (target)) {
            target.gameObject.SendMessage("AttackPowerDown", SendMessageOptions.DontRequireReceiver);
		}
	}
}
