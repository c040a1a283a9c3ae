/*
 * ShowHide over a list of targets that skips null entries. HideOnStart also removes nulls from the
 * list, iterating over a copy so removal does not disturb the loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowHideArray : ShowHide {
    public List<GameObject> targets = new List<GameObject>();

    public override void Show() {
        foreach( var t in targets ) {
            if( t != null ) {
                Show(t);
            }
        }
    }

    public override void Hide() {
        foreach( var t in targets ) {
            if( t != null ) {
                Hide(t);
            }
        }
    }

    protected override void HideOnStart() {
        foreach( var t in targets.ToArray() ) {
            if( t != null ) {
                t.SetActive(false);
            }
            else {
                targets.Remove(t);
            }
        }
    }
}
