/*
 * Base for level generators. Generate(seed) fills GeneratedLayout, which maps grid cells to room
 * definitions, and sets the start and home cells.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ALevelGenerator : MonoBehaviour
{
    public abstract void Generate(int seed);

    public Dictionary<Vector2Int, RoomDef> GeneratedLayout { get; protected set; }
    public abstract Dictionary<Vector2Int, RoomDef> GetGeneratedLayout();

    public Vector2Int StartLoc { get; protected set; }
    public Vector2Int HomeLoc { get; protected set; }
}
