/// <summary>
/// Lists the values Player1, Player2 and None, numbered 0, 1 and 2.
/// </summary>
public enum PlayerState
{
    Player1,
    Player2,
    None
}
