using UnityEngine;

/// <summary>
/// Every component registers with Game on Awake and unregisters when destroyed.
/// </summary>
public abstract class AGameComponent : MonoBehaviour, IGameComponent
{
    public abstract void OnStart();
    public abstract void OnUnregister();
    public abstract void OnUpdate(float dt);

    void Awake()
    {
        Game.Instance.RegisterComponent(this);
    }

    private void OnDestroy()
    {
        // During teardown Game may already be destroyed, and Unity's bool check is false for it.
        if (Game.Instance)
        {
            Game.Instance.UnregisterComponent(this);
        }
    }
}
