/// <summary>
/// North is +y and East is +x on the grid.
/// </summary>
public enum Direction
{
    North,
    East,
    South,
    West
}
