using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Exit : MonoBehaviour
{
    public Vector2Int TargetRoomLoc;
    public Transform spawnTransform;

    /// <summary>
    /// Touching this with layer 10 starts the faded move to TargetRoomLoc.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == 10) { // Player
            Game.Instance.generator.MoveToRoom(TargetRoomLoc);
        }
    }
}
