/// <summary>
/// Port event to cheking target Audio events
/// </summary>
public enum AudioEvent
{
    /// <summary>
    /// Zero means no audio event is bound.
    /// </summary>
    Null = 0, //No event attach to Audio
    Other = 1, 
    OnPlace = 2, 
    OnDestroy = 3, 
    OnAttack = 4, 
    OnMove = 5, 
    OnRotate = 6, 
    OnUpgrade = 7, 
}
