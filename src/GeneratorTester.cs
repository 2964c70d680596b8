/*
 * Debug harness that generates a level at start and logs each cell with a world position scaled by
 * spacing and its open exits, without building any rooms.
 */
using UnityEngine;

public class GeneratorTester : MonoBehaviour
{
    public Generator generator;
    public float spacing;
    public Room RoomPrefab;

    // Start is called before the first frame update
    void Start()
    {
        generator.Generate();

        foreach (var roomEntry in generator.LevelGenerator.GetGeneratedLayout())
        {
            Vector3 worldPosition = new Vector3(roomEntry.Key.x * spacing, 0f, roomEntry.Key.y * spacing);
            Debug.Log(roomEntry.Key + " at " + worldPosition + ", exits: " + string.Join(", ", roomEntry.Value.GetOpenExits()));
        }
    }
}
