/*
 * Each update casts a ray from the mouse through the player camera. On a hit, the cursor moves
 * onto the hit point and its up axis tilts toward the surface normal. With no hit, it keeps its
 * last pose.
 */
using UnityEngine;

public class GameCursor : AGameComponent
{
    public override void OnStart()
    {

    }

    public override void OnUnregister()
    {
    }

    public override void OnUpdate(float dt)
    {
        RaycastHit hit;
        if (Physics.Raycast(PlayerManager.Instance.PlayerCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition),
            out hit, 1 << LayerMask.NameToLayer("UI")))
        {
            transform.position = hit.point;
            transform.rotation = Quaternion.LookRotation(Vector3.forward, hit.normal);
        }
    }
}
