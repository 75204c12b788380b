/// <summary>
/// Lists four facing directions, Right, Left, Down and Up, numbered 0 to 3.
/// </summary>
public enum UnitRotation
{
    Right,
    Left,
    Down,
    Up
}
