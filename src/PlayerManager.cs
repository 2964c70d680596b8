/*
 * Controls the player character. Each OnUpdate moves it with WASD and gravity through a
 * CharacterController, turns it toward the UI cursor, then handles grabbing, dropping and throwing
 * items found by trigger overlaps. Init must run first: it creates the overlap list, finds the
 * camera and subscribes to room generation so the player is moved to each new room's spawn point.
 * Panic rises through DealPanic, which calls game over at the limit, and falls through
 * ReducePanic, never below zero. Other scripts reach the player through the lazily found static
 * Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{ 
    public float movementSpeed = 1f;
    public float throwForce = 100f;
    public Transform grabbedItemAttach;
    public Animator anim;

    protected static PlayerManager sInstance;
    public static PlayerManager Instance
    {
        get 
        {
            // Found on first access and cached. A destroyed instance compares equal to null, so
            // the next access searches the scene again; the result is null if no PlayerManager
            // exists.
            if (sInstance == null)
            {
                sInstance = GameObject.FindObjectOfType<PlayerManager>();
            }

            return sInstance;
        }
    }

    protected PlayerCamera m_camera;
    protected CharacterController controller;
    protected List<GameObject> overlappedGobs;
    protected float panicMeter;

    /// <summary>
    /// Cleared while an item flagged cannotMoveWhileHeld is held and restored by Release. While it
    /// is false, movement keys are ignored, but gravity still applies.
    /// </summary>
    protected bool canMove = true;

    protected ThrowableEntity grabbedEnt;

    /// <summary>
    /// Vertical fall velocity, accumulated each frame and reset once the controller reports ground
    /// contact.
    /// </summary>
    protected Vector3 gravSpeed;

    // GETTERS //

    public PlayerCamera PlayerCamera
    {
        get { return m_camera; }
    }

    // METHODS //

    public void Init()
    {
        Game.Instance.generator.OnRoomGenerated += OnGeneratedRoom;

        m_camera = FindObjectOfType<PlayerCamera>();
        if (m_camera == null)
        {
            Debug.LogError("Cannot find PlayerCamera in scene!");
        }

        overlappedGobs = new List<GameObject>();
        controller = GetComponent<CharacterController>();

        anim.SetBool("Grounded", true);
    }

    public void OnUpdate(float dt)
    {
        UpdateMovement(dt);
        UpdateAiming(dt);
        UpdateInteracting(dt);
    }

    /// <summary>
    /// Reused scratch list, so dead entries are removed after enumerating overlappedGobs; removing
    /// from a List inside its own foreach would throw.
    /// </summary>
    List<GameObject> toRemove = new List<GameObject>();

    private void UpdateMovement(float dt)
    {
        bool up = Input.GetKey(KeyCode.W);
        bool down = Input.GetKey(KeyCode.S);
        bool right = Input.GetKey(KeyCode.D);
        bool left = Input.GetKey(KeyCode.A);

        Vector3 movementDir = Vector3.zero;
        bool isMoving = false;
        // Handle keyboard input for movement
        if (canMove)
        {
            if (up) 
            {
                movementDir += Vector3.forward;
                isMoving = true;
            }
            
            if (left) 
            {
                movementDir += Vector3.left;
                isMoving = true;
            }
            
            if (down) 
            {
                movementDir += Vector3.back;
                isMoving = true;
            }
                
            if (right) 
            {
                movementDir += Vector3.right;
                isMoving = true;
            }
        }
        // Normalising keeps diagonal speed equal to straight speed: W with D gives (1,0,1), scaled
        // to about (0.71,0,0.71). Opposite keys cancel to zero, which stays zero, but isMoving is
        // still true, so the move animation runs.
        movementDir.Normalize();

        // Apply gravity
        gravSpeed += Vector3.down * DarkPathConsts.GRAVITY * dt;

        // Fall speed gains 9.8 per second; at dt 0.02 that is 0.196 per frame. The displacement is
        // that accumulated speed times dt.
        Vector3 gravMove = gravSpeed * dt;
        // Apply movement
        Vector3 deltaPosition = movementDir * dt * movementSpeed;

        controller.Move(deltaPosition + gravMove);
        // Checked after Move because isGrounded reflects that call. Zeroing it stops fall speed
        // from building up while standing.
        if (controller.isGrounded) gravSpeed = Vector3.zero;

        anim.SetFloat("MoveSpeed", isMoving ? 1 : 0);
    }

    private void UpdateAiming(float dt)
    {
        Vector3 aimTarget = UIManager.Instance.Cursor.transform.position;
        // Flattening the target to the player's own height keeps LookAt turning only around Y, so
        // forward stays horizontal; Throw relies on this.
        aimTarget.y = transform.position.y;
        transform.LookAt(aimTarget);
    }

    private void UpdateInteracting(float dt)
    {
        toRemove.Clear();
        // Unity's overloaded == makes destroyed objects compare equal to null, so this finds
        // objects destroyed while still inside the trigger.
        foreach (GameObject gob in overlappedGobs)
        {
            // Remove dead objects
            if (gob == null)
            {
                toRemove.Add(gob);
            }
        }

        foreach (GameObject gob in toRemove)
        {
            overlappedGobs.Remove(gob);
        }

        // Because && binds tighter than ||, this reads as "E, or a click with empty hands". E
        // grabs or drops. A click grabs when empty-handed, and a click while holding falls through
        // to the throw branch below.
        if (Input.GetKeyDown(KeyCode.E) || Input.GetMouseButtonDown(0) && grabbedEnt == null)
        {
            if (grabbedEnt == null)
            {
                // If the player is not currently holding any object, try to grab one
                if (overlappedGobs.Count > 0)
                {
                    // Takes the first overlapped object that has a ThrowableEntity, in the order
                    // the triggers were entered.
                    foreach (GameObject gob in overlappedGobs)
                    {
                        ThrowableEntity throwable = gob.GetComponent<ThrowableEntity>();
                        if (throwable)
                        {
                            Grab(throwable);
                            break;
                        }
                    }
                }
            } else
            {
                // Otherwise, drop the currently held item
                Release();
                return;
            }
        }else if (grabbedEnt != null && Input.GetMouseButtonDown(0))
        {
            // If the player is holding an object, throw it
            Throw();
        }
    }

    public void Grab(ThrowableEntity ent)
    {

        // play grab anim
        grabbedEnt = ent;
        // Parenting to the attach point with zeroed local position and rotation snaps the item to
        // the hand so it moves with the player.
        ent.transform.parent = grabbedItemAttach.transform;
        ent.transform.localPosition = Vector3.zero;
        ent.transform.localEulerAngles = Vector3.zero;
        grabbedEnt.OnGrab();

        anim.SetTrigger("Pickup");

        if (ent.cannotMoveWhileHeld)
        {
            canMove = false;
        }
    }

    public void Throw()
    {
        // Reset the held item and apply a force to the item
        ThrowableEntity lightSource = grabbedEnt;
        // Release runs first, so the item is unparented, OnDrop fires and movement is re-enabled
        // before OnThrow and the launch velocity.
        Release();
        lightSource.OnThrow();

        // play throw anim
        // Velocity in direction from character to camera targetet position
        float dist = (UIManager.Instance.Cursor.transform.position - grabbedItemAttach.transform.position).magnitude;

        // Dividing by sin(90°), which is 1, leaves speed squared equal to gravity times the
        // distance; at 45° launch this is the flat-ground range formula.
        float speed = (dist * DarkPathConsts.GRAVITY) / Mathf.Sin(90 * Mathf.Deg2Rad);
        // Launch speed is the square root of distance times gravity: a cursor 10 units away gives
        // sqrt(98), about 9.9.
        speed = Mathf.Sqrt(speed);
        // Forward stays horizontal because of UpdateAiming, so adding Vector3.up tilts the launch
        // exactly 45 degrees upward.
        Vector3 throwDir = (transform.forward + Vector3.up).normalized;

        lightSource.GetComponent<Rigidbody>().velocity = throwDir * speed;

        anim.SetTrigger("Wave");
        
    }

    /// <summary>
    /// Unparents the held item, notifies it through OnDrop, clears the reference and re-enables
    /// movement. With nothing held, it has no effect.
    /// </summary>
    public void Release()
    {
        // Reset the held item
        if (grabbedEnt != null)
        {
            grabbedEnt.transform.parent = null;
            grabbedEnt.OnDrop();
            grabbedEnt = null;
            canMove = true;
        }
    }

    public float GetPanicVal()
    {
        return panicMeter;
    }

    public void DealPanic(float panic)
    {
        // The value is not clamped here: 95 plus 10 leaves 105 and reaches GameOver, and any later
        // call at or above the limit reaches it again.
        panicMeter += panic;

        if (panicMeter >= DarkPathConsts.MAX_PANIC)
        {
            Game.Instance.GameOver();
        }
    }

    public void ReducePanic(float val)
    {
        // Clamped at zero: 30 reduced by 50 ends at 0, not -20.
        panicMeter -= val;

        if (panicMeter <= 0f)
        {
            panicMeter = 0f;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The Contains check keeps each object listed once, even if several of its colliders enter
        // the trigger.
        if (!overlappedGobs.Contains(other.gameObject))
        {
            overlappedGobs.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (overlappedGobs.Contains(other.gameObject))
        {
            overlappedGobs.Remove(other.gameObject);
        }
    }

    private void OnGeneratedRoom(Vector2Int roomLoc, Vector3 spawnPos)
    {
        // A CharacterController overrides direct transform changes while it is enabled, so it is
        // disabled around the teleport.
        controller.enabled = false;
        transform.position = spawnPos;
        controller.enabled = true;

        // The camera jumps too, so it does not ease across from the old position; its height is
        // corrected on its next update.
        PlayerCamera.transform.position = spawnPos;
        // Cleared so that objects near the old position no longer count as grabbable after the
        // teleport.
        overlappedGobs.Clear();
    }
}
