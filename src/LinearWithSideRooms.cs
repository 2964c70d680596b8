/*
 * Builds a straight line of rooms from (0, 0) in one random direction, ending in the home room,
 * then branches single dead-end side rooms off the non-home rooms of that line. Both counts grow
 * with Game.NumWins. Every choice comes from one System.Random seeded in Generate, so a given seed
 * and win count reproduce the same layout.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LinearWithSideRooms : ALevelGenerator
{
    private System.Random rand;

    public Vector2Int criticalPathLengthMinMax = new Vector2Int(3, 5);
    public Vector2Int numSideRoomsMinMax = new Vector2Int(1, 3);
    private int criticalPathLength;
    private int numSideRooms;

    void Awake()
    {
        GeneratedLayout = new Dictionary<Vector2Int, RoomDef>();
    }

    public override Dictionary<Vector2Int, RoomDef> GetGeneratedLayout()
    {
        return GeneratedLayout;
    }

    public override void Generate(int seed)
    {
        rand = new System.Random(seed);

        // Range excludes its max, so the default 3..5 gives 3 or 4 rooms, plus one per win; for
        // example, 4 rooms with 2 wins becomes 6.
        criticalPathLength = rand.Range(criticalPathLengthMinMax.x, criticalPathLengthMinMax.y) + Game.NumWins;
        // The default 1..3 gives 1 or 2 side rooms, and integer division adds one per two wins, so
        // 3 wins adds 1.
        numSideRooms = rand.Range(numSideRoomsMinMax.x, numSideRoomsMinMax.y) + Game.NumWins / 2;
        GeneratedLayout = new Dictionary<Vector2Int, RoomDef>(criticalPathLength + numSideRooms);

        GenerateCriticalPath();
        GenerateSideRooms();
    }

    void GenerateCriticalPath()
    {
        // Range(0, 3) excludes 3, so only the enum values 0, 1 and 2 can be picked.
        Direction pathDir = (Direction)rand.Range(0, 3);
        Vector2Int pathDelta = pathDir.LocationDelta();

        Vector2Int currLoc = Vector2Int.zero;
        StartLoc = currLoc;

        RoomDef currRoom = RoomDef.NewRoom(true);

        GeneratedLayout.Add(currLoc, currRoom);

        // Each step opens the current room's exit toward the next room, creates the next room with
        // its back exit open, and marks the last room as home. For example, length 3 heading East
        // fills (0,0), (1,0) and (2,0), with home at (2,0). With length 1 the loop never runs, so
        // no home room exists and HomeLoc is left unchanged.
        for (int i = 1; i < criticalPathLength; ++i)
        {
            currRoom.SetExitOpen(pathDir, true);
            currRoom = RoomDef.NewRoom(true, i == (criticalPathLength - 1));
            currRoom.SetExitOpen(pathDir.Opposite());

            currLoc += pathDelta;

            if (i == (criticalPathLength - 1))
            {
                HomeLoc = currLoc;
            }

            GeneratedLayout.Add(currLoc, currRoom);
        }
    }

    void GenerateSideRooms()
    {
        // The key list is copied before side rooms are added, so only cells on the straight line
        // are candidates and side rooms never branch further. Each new cell is off the line's axis
        // or behind its start, so it cannot land on another room.
        var roomLocs = GeneratedLayout.Keys.ToList();

        int count = 0;
        // Loops until exactly numSideRooms succeed; draws that land on the home room or on a room
        // with no closed exits are retried.
        while (count < numSideRooms)
        {
            var nextRoomLoc = rand.Draw(roomLocs);

            if (TryAddSideRoom(nextRoomLoc)) // try/while to ensure we add the expected amount
            {
               count++;
            }
        }
    }

    bool TryAddSideRoom(Vector2Int roomLoc)
    {
        RoomDef room = GeneratedLayout[roomLoc];
        var closedExits = room.GetClosedExits();

        // The home room never gets a side room, and a room with all four exits open has no side to
        // branch from.
        if (closedExits.Count == 0 || room.HomeRoom) return false;

        var pathDir = rand.Draw(closedExits);
        room.SetExitOpen(pathDir);

        var newRoomDef = RoomDef.NewRoom();
        newRoomDef.SetExitOpen(pathDir.Opposite());

        var pathDelta = pathDir.LocationDelta();
        var newRoomLoc = roomLoc + pathDelta;

        GeneratedLayout.Add(newRoomLoc, newRoomDef);

        return true;
    }
}
