using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Exit : MonoBehaviour
{
    public Vector2Int TargetRoomLoc;
    public Transform spawnTransform;

    /// <summary>
    /// Touching this with the player layer starts the faded move to TargetRoomLoc.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == DarkPathConsts.LAYER_PLAYER) {
            Game.Instance.generator.MoveToRoom(TargetRoomLoc);
        }
    }
}
