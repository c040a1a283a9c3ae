/*
 * Shortens the lockTime of every boost button in shopStore by time, then disables this component.
 */
using UnityEngine;

public class BoostResetSkill : BaseSkill {
    public float time;
    public override void SkillUp() {
        foreach(GameObject item in shopStore.boostButtons)
        {
            item.GetComponent<BuyAndHoldButton>().lockTime -= time;   
        }
        enabled = false;
    }

}
