/*
 * Builds a room definition with all four exits open and generates it at grid origin, using the
 * inspector seed, under this object.
 */
using UnityEngine;

public class RoomGeneratorTest : MonoBehaviour
{
    public ARoomGenerator roomGenerator;
    public int seed;

    private void Start()
    {
        RoomDef room = RoomDef.NewRoom(false, false);
        room.SetExitOpen(Direction.North, true);
        room.SetExitOpen(Direction.East, true);
        room.SetExitOpen(Direction.South, true);
        room.SetExitOpen(Direction.West, true);

        roomGenerator.Generate(Vector2Int.zero, seed, room, transform);
    }
}
