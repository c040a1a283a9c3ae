/// <summary>
/// Enum for unit tags
/// </summary>
public enum UnitTags {
    /// <summary>
    /// Explicit values keep each tag's number fixed if the list is reordered.
    /// </summary>
    Monster = 0,
    FlyMonster = 1,
    Boss = 2,
    Player = 3,
    Base = 4,
    Tower = 5,
    UnsupportedTower = 6,
    SupportedTower = 7,
}
