/*
 * Runtime record of a built room: its definition plus the Exit component on each side, stored and
 * read by direction.
 */
using UnityEngine;

public class Room
{
    public RoomDef RoomDef { get; set; }

    public Room(RoomDef roomDef)
    {
        this.RoomDef = roomDef;
    }

    public Exit NorthExit;
    public Exit EastExit;
    public Exit SouthExit;
    public Exit WestExit;

    /// <summary>
    /// Values outside the four directions are ignored.
    /// </summary>
    public void SetExit(Direction dir, Exit exit)
    {
        switch (dir) {
            case Direction.North:
                NorthExit = exit;
                break;
            case Direction.East:
                EastExit = exit;
                break;
            case Direction.South:
                SouthExit = exit;
                break;
            case Direction.West:
                WestExit = exit;
                break;
        }
    }

    /// <summary>
    /// Returns null for a side whose exit was never set; Generator reads spawnTransform from this
    /// result without a null check.
    /// </summary>
    public Exit GetExit(Direction dir) {
        switch (dir) {
            case Direction.North:
                return NorthExit;
            case Direction.East:
                return EastExit;
            case Direction.South:
                return SouthExit;
            case Direction.West:
                return WestExit;
            default:
                return null;
        }
    }
}
