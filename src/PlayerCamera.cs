/*
 * Follows a target by easing toward it on the horizontal plane while holding a fixed height above
 * it.
 */
using UnityEngine;

public class PlayerCamera : AGameComponent
{
    public float followYDistance;
    public float followXZSpeed;

    [Space]
    // Left public for now
    public GameObject followTarget;

    public override void OnStart()
    {

    }

    public override void OnUnregister()
    {
    }

    public override void OnUpdate(float dt)
    {
        Vector3 xzTarget = followTarget.transform.position;
        // The lerp factor is dt times speed: at speed 5 and dt 0.02, the camera closes 10% of the
        // gap each frame. Lerp clamps the factor at 1, and y is then overwritten to fix the
        // height.
        Vector3 xzTrans = Vector3.Lerp(transform.position, xzTarget, dt * followXZSpeed);

        xzTrans.y = xzTarget.y + followYDistance;
        transform.position = xzTrans;
    }
}
