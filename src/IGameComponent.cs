/// <summary>
/// Game starts, ticks with a scaled dt and unregisters each registered component.
/// </summary>
public interface IGameComponent
{
    void OnStart();
    void OnUnregister();
    void OnUpdate(float dt);
}
