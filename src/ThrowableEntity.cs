/*
 * Physics object that can be grabbed, dropped and thrown. It forwards each of these actions, and
 * the moment it comes to rest, to UnityEvents set in the inspector. Each update it keeps its light
 * just above itself, and on drop or throw it returns to the parent recorded at start.
 */
using UnityEngine;
using UnityEngine.Events;

public class ThrowableEntity : AGameComponent
{
    public bool cannotMoveWhileHeld = true;
    public UnityEvent onGrab;
    public UnityEvent onDrop;
    public UnityEvent onThrow;
    public UnityEvent onBeStill;

    public Light entityLight;
    public Transform origParent;
    private Rigidbody body;

    private bool isMoving = false;

    public override void OnStart()
    {
        body = GetComponentInChildren<Rigidbody>();
        origParent = transform.parent;
    }

    public override void OnUnregister()
    {

    }

    public override void OnUpdate(float dt)
    {
        // Moving means a speed of at least 0.1 units per second (0.01 squared), so OnBeStill fires
        // once, on the first update where the speed drops below that after moving.
        bool nowMoving = body.velocity.sqrMagnitude >= 0.01f;

        if (!nowMoving && isMoving)
        {
            OnBeStill();
        }

        isMoving = nowMoving;

        entityLight.transform.position = transform.position + (Vector3.up * 0.4f);
    }

    public void OnGrab()
    {
        // Kinematic while held, so physics no longer moves the body.
        body.isKinematic = true;

        onGrab.Invoke();
    }

    public void OnDrop()
    {
        body.isKinematic = false;
        transform.parent = origParent;

        onDrop.Invoke();
    }

    public void OnThrow()
    {
        // Only the parent is restored here; the body's kinematic flag is left as it is.
        transform.parent = origParent;

        onThrow.Invoke();
    }

    public void OnBeStill()
    {
        onBeStill.Invoke();
    }
}
