/*
 * Adds speed attacks per second to every tower whose tag matches one of tags, converting through
 * the attack interval. It does this both in the shop's tower list and among the towers in
 * TowersStore.Towers.
 */
using UnityEngine;
using Assets.Source.Scripts.HelpTools;
public class SpeedSkill : BaseSkill {
    public UnitTags[] tags;
    public float speed;
    public override void SkillUp() {
        foreach (var skinParameretTower in shopStore.towers)
        {
            foreach (var item in tags)
            {
                if (item.ToString() == skinParameretTower.tag)
                {
                    BaseTower T = skinParameretTower.GetComponent<BaseTower>();
                    // Example: an interval of 0.5 is 2 attacks per second; speed 1 gives 3 per
                    // second, an interval of about 0.333.
                    T.attackInterval = 1 / (1 / T.attackInterval + speed);
                }
            }
        }


        foreach (var skinParameretTower in TowersStore.Towers)
        {
            foreach (var item in tags)
            {
                if (item.ToString() == skinParameretTower.tag)
                {
                    BaseTower T = skinParameretTower.GetComponent<BaseTower>();
                    // Rebuilt from baseAttackInterval, which is then replaced. The support speed
                    // effects and flags are zeroed, dropping any support bonus in attackInterval.
                    T.attackInterval = 1 / (1 / T.baseAttackInterval + speed);
                    T.baseAttackInterval = T.attackInterval;

                    T._speedSupportEffect = 0;
                    T._speedSupportOn = false;

                    T._nanoSpeedSupportEffect = 0;
                    T._nanoSpeedSupportOn = false;



                }
            }
        }
    }
}
