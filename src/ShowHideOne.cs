/*
 * ShowHide for a single target, which is used without a null check.
 */
using UnityEngine;

public class ShowHideOne : ShowHide {
    public GameObject target;

    public override void Show() {
        Show(target);
    }

    public override void Hide() {
        Hide(target);
    }

    protected override void HideOnStart() {
        target.SetActive(false);
    }
}
