/*
 * Base for skills that apply their effect in SkillUp, with access to a ShopStore.
 */
using UnityEngine;
using Assets.Source.Scripts.HelpTools;
public abstract class BaseSkill : MonoBehaviour {
    public ShopStore shopStore;
    public abstract void SkillUp();
}
