/*
 * Base for components that build the Room for one grid cell under a given parent.
 */
using UnityEngine;

public abstract class ARoomGenerator : MonoBehaviour
{
    public abstract Room Generate(Vector2Int location, int seed, RoomDef roomDef, Transform roomParent);
}
