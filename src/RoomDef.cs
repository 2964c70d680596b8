/*
 * Describes one grid cell of a layout: which of its four exits are open, and whether it lies on
 * the critical path or is the home room. The exit lists always report directions in North, East,
 * South, West order. LinearWithSideRooms opens exits in matching pairs on neighbouring cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomDef
{
    public bool NorthExit { get; set; }
    public bool SouthExit { get; set; }
    public bool EastExit { get; set; }
    public bool WestExit { get; set; }
    public bool CriticalPathRoom { get; set; }
    public bool HomeRoom { get; set; }

    /// <summary>
    /// newOpen defaults to true, so SetExitOpen(dir) opens an exit and SetExitOpen(dir, false)
    /// closes it; other enum values change nothing.
    /// </summary>
    public void SetExitOpen(Direction direction, bool newOpen = true)
    {
        switch (direction)
        {
            case Direction.North:
                NorthExit = newOpen;
                break;
            case Direction.East:
                EastExit = newOpen;
                break;
            case Direction.South:
                SouthExit = newOpen;
                break;
            case Direction.West:
                WestExit = newOpen;
                break;
        }
    }

    /// <summary>
    /// A fresh room returns all four directions, and a room with every exit open returns an empty
    /// list.
    /// </summary>
    public List<Direction> GetClosedExits()
    {
        List<Direction> result = new List<Direction>();

        if (!NorthExit) result.Add(Direction.North);
        if (!EastExit) result.Add(Direction.East);
        if (!SouthExit) result.Add(Direction.South);
        if (!WestExit) result.Add(Direction.West);

        return result;
    }

    public List<Direction> GetOpenExits()
    {
        List<Direction> result = new List<Direction>();

        if (NorthExit) result.Add(Direction.North);
        if (EastExit) result.Add(Direction.East);
        if (SouthExit) result.Add(Direction.South);
        if (WestExit) result.Add(Direction.West);

        return result;
    }

    /// <summary>
    /// Every exit starts closed; for example, NewRoom(true, true) is a critical-path home room with
    /// no exits until some are opened.
    /// </summary>
    public static RoomDef NewRoom(bool criticalPathRoom = false, bool homeRoom = false)
    {
        return new RoomDef
        {
            NorthExit = false,
            SouthExit = false,
            EastExit = false,
            WestExit = false,
            CriticalPathRoom = criticalPathRoom,
            HomeRoom = homeRoom
        };
    }
}
