/// <summary>
/// Port event to cheking target Animation events
/// </summary>
public enum AnimationEvent {   
    /// <summary>
    /// Zero means no event is bound.
    /// </summary>
    Null = 0, //No event attvtch ro Animation
    onPlace = 1, 
    onMove = 2,    
    onDestroy = 3,
    onAttack = 4,
    onDamage = 5 
}
