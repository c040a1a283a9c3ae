/*
 * Implements a tower that never acts. After LevelUp, its destruction leaves the grid cell marked
 * and creeps are not re-pathed, but it is still removed from TowersStore.
 */
using UnityEngine;
using Assets.Source.Scripts.HelpTools;

public class Structure : BaseTower
{
    bool releaseBoard = true;

	/// <summary>
	/// LevelUp only clears releaseBoard; level and power stay unchanged.
	/// </summary>
	protected override void LevelUp(Message msg){
        releaseBoard = false;
	}

	protected override void OnDestroy(){
        if (releaseBoard)
        {
		    base.OnDestroy();
        }
        TowersStore.DelTower(gameObject);
	}

	protected override void Execution(){
		//non-working
	}
}
