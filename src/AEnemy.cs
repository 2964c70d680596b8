/*
 * Base class for enemies. On wake, each instance adds itself to both the game's update list and
 * the enemy manager, and it removes itself from both when destroyed. Removal checks each singleton
 * first, because either may already be gone.
 */
using UnityEngine;

public abstract class AEnemy : MonoBehaviour, IGameComponent
{
    public abstract void OnStart();
    public abstract void OnUnregister();
    public abstract void OnUpdate(float dt);

    /// <summary>
    /// Panic added per second while this enemy is alive and on screen.
    /// </summary>
    public float panicValue;
    public float panicRestoreOnKill;

    public abstract void Kill();
    public abstract bool IsAlive();


    void Awake()
    {
        Game.Instance.RegisterComponent(this);
        EnemyManager.Instance.RegisterEnemy(this);
    }

    private void OnDestroy()
    {
        if (Game.Instance)
        {
            Game.Instance.UnregisterComponent(this);
        }

        if (EnemyManager.Instance)
        {
            EnemyManager.Instance.UnregisterEnemy(this);
        }
    }
}
