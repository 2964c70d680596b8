/*
 * Helpers that map the four compass directions to their opposites and to unit grid steps, with
 * North as +y and East as +x. They also recover the direction from one cell to an adjacent one.
 */
using System;
using UnityEngine;

public static class DirectionExtension
{
    public static Direction Opposite(this Direction dir)
    {
        switch (dir) {
            case Direction.North:
                return Direction.South;
            case Direction.East:
                return Direction.West;
            case Direction.South:
                return Direction.North;
            case Direction.West:
                return Direction.East;
        }
        // Reached only for an enum value outside the four named cases, such as a cast integer.
        throw new System.ArgumentException("Invalid value for direction: " + (int)dir);
    }

    public static Vector2Int LocationDelta(this Direction dir)
    {
        // An unlisted direction falls through and yields a zero step rather than throwing, unlike
        // Opposite.
        Vector2Int result = Vector2Int.zero;

        switch (dir)
        {
            case Direction.North:
                result = new Vector2Int(0, 1);
                break;
            case Direction.East:
                result = new Vector2Int(1, 0);
                break;
            case Direction.South:
                result = new Vector2Int(0, -1);
                break;
            case Direction.West:
                result = new Vector2Int(-1, 0);
                break;
        }

        return result;
    }

    public static Direction DirectionTo(this Vector2Int from, Vector2Int to)
    {
        Vector2Int diff = to - from;
        // x is tested before y, so a diagonal difference such as (1, 1) reports East, and so does
        // (1, 5), because y is never checked once x is ±1.
        if (diff.x == 1)
        {
            return Direction.East;
        } else if (diff.x == -1)
        {
            return Direction.West;
        } else if (diff.y == 1)
        {
            return Direction.North;
        } else if (diff.y == -1)
        {
            return Direction.South;
        }
        // Reached only when neither offset is ±1, for example the same cell or a difference of (2,
        // 0).
        throw new System.ArgumentException("Must be a neighoring cell");
    }
}
