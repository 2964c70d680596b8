/*
 * Inspector data for a floor: ranges for tree and enemy counts, a local-space generation box and
 * spotlight settings. Editor gizmos draw the box and the spotlight radius.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
    public Vector2Int numTreesMinMax;
    public Vector2Int numEnemiesMinMax = new Vector2Int(4, 8);
    public Bounds generationBounds;

    [Tooltip("Centerred on generationBounds center")]
    public float spotlightRadius = 30f;
    public float spotlightHeight = 10f;
    public float spotlightTargetOffset = 5f;

    public float spotlightIntensity = 20000f;

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0f, 1f, 0f, 0.35f);
        Gizmos.matrix = transform.localToWorldMatrix;

        // The box is drawn 2 units tall regardless of its own height, and the gizmo matrix puts
        // both shapes in the floor's local space.
        Gizmos.DrawCube(generationBounds.center, new Vector3(generationBounds.size.x, 2, generationBounds.size.z));

        Gizmos.color = new Color(0.5f, 1f, 0.1f, 1f);
        Gizmos.DrawWireSphere(generationBounds.center, spotlightRadius);
    }
}
