/// <summary>
/// Names two structure forms, with explicit values zero and one.
/// </summary>
public enum StructureForms
{
    PowerUpTower = 0,
    PhaseTower = 1
}
