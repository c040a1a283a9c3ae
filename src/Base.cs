/*
 * Tower whose level follows incoming damage: each hit lowers the level by the damage truncated to
 * an int and refreshes the view, and its SelfDestroy pauses the game by setting the time scale to
 * zero.
 */
using UnityEngine;

public class Base : BaseTower {

    protected override void SetDamage( Message msg )
    {
        base.SetDamage( msg );
        float damage = (float)msg.data;

        LevelDown( new Message(gameObject, (int)damage));
    }

    protected override void LevelUp( Message msg )
    {
        level += (int)msg.data;
        SetViewByLevel( level );
    }
    protected override void LevelDown( Message msg )
    {
        level -= (int)msg.data;
        SetViewByLevel( level );
    }

    protected override void SelfDestroy( GameObject killer )
    {
        Time.timeScale = 0;
    }

    protected override void OnDestroy()
    {
    }
}
