/// <summary>
/// Lists the tile property values Mine, Blocked, HighGround and None, numbered 0 to 3.
/// </summary>
public enum TilePropertys
{
    Mine,
    Blocked,
    HighGround,
    None
}
