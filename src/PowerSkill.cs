/*
 * Adds power to the attack of every tower whose tag matches one of tags, both in the shop's tower
 * list and among the towers in TowersStore.Towers. Shop entries have attackPower raised directly,
 * while listed towers are rebuilt from their base value.
 */
using UnityEngine;
using Assets.Source.Scripts.HelpTools;
public class PowerSkill : BaseSkill {
    public UnitTags[] tags;
    public float power;

    public override void SkillUp() {

        foreach (var skinParameretTower in shopStore.towers)
        {
            foreach (var item in tags)
            {
                // A tag listed twice applies power twice.
                if (item.ToString() == skinParameretTower.tag)
                {
                    BaseTower T = skinParameretTower.GetComponent<BaseTower>();
                    T.attackPower += power;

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
                    // Example: base 10 and power 5 give 15, which becomes the new base. The
                    // support effects and flags are then zeroed, dropping any support bonus that
                    // attackPower held.
                    T.attackPower = T._baseAttackPower + power;

                    T._baseAttackPower = T.attackPower;

                    T._powerSupportEffect = 0;
                    T._powerSupportOn = false;

                    T._nanoPowerSupportEffect = 0;
                    T._nanoPowerSupportOn = false;
                }
            }
        }
    }
}
