/// <summary>
/// Shared constants: physics layer indices, the gravity used for falling and throws, and the panic
/// limit that triggers game over.
/// </summary>
public class DarkPathConsts
{
    public const int LAYER_TERRAIN = 8;
    public const int LAYER_OBJECTS = 9;
    public const int LAYER_PLAYER = 10;
    public const int LAYER_ENEMIES = 11;

    public const float GRAVITY = 9.8f;
    public const float MAX_PANIC = 100f;
}
