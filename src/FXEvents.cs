/// <summary>
/// Port event to cheking target FX events
/// </summary>
public enum FXEvents
{
    /// <summary>
    /// Zero means no FX event is bound.
    /// </summary>
    Null = 0, //No event attach to FX
    OnPlace = 1, 
    OnAttack = 2,
    OnDamage = 3,
    OnDestroy = 4
}
