/// <summary>
/// Lists four unit kinds, Swordsman, Archer, Rider and Chieftain, numbered 0 to 3.
/// </summary>
public enum UnitType
{
    Swordsman,
    Archer,
    Rider,
    Chieftain
}
