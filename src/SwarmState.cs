/// <summary>
/// Alive comes first, so a new enemy is alive.
/// </summary>
public enum SwarmState
{
    Alive,
    Dying,
    Dead
}
