/*
 * Owns the seed and the two generators. Generate builds the level layout. Each move to a cell
 * destroys the previous room's objects, builds the new room under a fresh parent and raises
 * OnRoomGenerated with the cell and a spawn point. MoveToRoom spreads this over several frames
 * behind a screen fade, with the game state set to ChangingLevel. MoveToRoomImmediate does all of
 * it in one call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Generator : MonoBehaviour
{
    [Tooltip("If the seed is negative, a random seed will be generated")]
    public int seed = -1;

    public ALevelGenerator LevelGenerator;
    public ARoomGenerator RoomGenerator;

    private GameObject CurrentLevelParent;
    private Vector2Int currentRoomLoc;

    /// <summary>
    /// Receives the new cell and the spawn position of the new room's exit leading back to the
    /// previous cell, or the world origin for the first room.
    /// </summary>
    public Action<Vector2Int, Vector3> OnRoomGenerated;

    public void Generate()
    {
        if (seed < 0)
        {
            // Random.Range with ints excludes its max. The chosen seed is stored, so every room
            // built afterwards reuses it.
            seed = UnityEngine.Random.Range(0, int.MaxValue);
        }

        LevelGenerator.Generate(seed);
    }

    public void MoveToRoom(Vector2Int roomLoc) {
        StartCoroutine(GenerationCoroutine(roomLoc));
    }

    public void MoveToRoomImmediate(Vector2Int roomLoc) {
        Direction? dirToOldRoom = null;

        if (CurrentLevelParent != null) {
            // Gives the direction from the new cell toward the old one; the two cells must be
            // adjacent, or DirectionTo throws.
            dirToOldRoom = roomLoc.DirectionTo(currentRoomLoc);
            Destroy(CurrentLevelParent);
        }

        CurrentLevelParent = new GameObject("Generation Parent");
        // The dictionary indexer throws KeyNotFoundException if the cell is not in the layout.
        Room room = RoomGenerator.Generate(roomLoc, seed, LevelGenerator.GeneratedLayout[roomLoc], CurrentLevelParent.transform);
        currentRoomLoc = roomLoc;

        if (OnRoomGenerated != null) {
            if (dirToOldRoom != null) {
                OnRoomGenerated.Invoke(roomLoc, room.GetExit((Direction)dirToOldRoom).spawnTransform.position);
            } else {
                OnRoomGenerated.Invoke(roomLoc, Vector3.zero);
            }
        }
    }

    IEnumerator GenerationCoroutine(Vector2Int roomLoc) {
        // The game keeps updating during this 0.25 s fade-out, because ChangingLevel is set only
        // afterwards.
        UIManager.Instance.FadePlane.FadeOutGame(0.25f);
        yield return new WaitForSeconds(0.25f);
        
        Game.Instance.SetState(Game.GameState.ChangingLevel);
        Direction? dirToOldRoom = null;

        if (CurrentLevelParent != null) {
            // Gives the same result as the immediate path. Example: moving from (0, 0) to (1, 0)
            // gives East, and its opposite, West, names the new room's exit back.
            dirToOldRoom = currentRoomLoc.DirectionTo(roomLoc).Opposite();
            Destroy(CurrentLevelParent);
        }

        CurrentLevelParent = new GameObject("Generation Parent");
        // A frame passes so that Unity's deferred Destroy of the old parent completes before new
        // objects are built.
        yield return null;

        Room room = RoomGenerator.Generate(roomLoc, seed, LevelGenerator.GeneratedLayout[roomLoc], CurrentLevelParent.transform);
        currentRoomLoc = roomLoc;

        yield return null; // allow objects to register for events

        if (OnRoomGenerated != null) {
            if (dirToOldRoom != null) {
                OnRoomGenerated.Invoke(roomLoc, room.GetExit((Direction)dirToOldRoom).spawnTransform.position);
            } else {
                OnRoomGenerated.Invoke(roomLoc, Vector3.zero);
            }
        }

        // Updates resume before the fade-in, which then plays over the final wait.
        Game.Instance.SetState(Game.GameState.Running);
        UIManager.Instance.FadePlane.FadeInGame(0.25f);
        yield return new WaitForSeconds(0.25f);
    }
}
