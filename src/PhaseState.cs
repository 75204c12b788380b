/// <summary>
/// Lists five phases in declared order, Chieftain, Conquer, Hire1, Combat, Hire2, numbered 0 to 4.
/// </summary>
public enum PhaseState
{
    Chieftain,
    Conquer,
    Hire1,
    Combat,
    Hire2
}
