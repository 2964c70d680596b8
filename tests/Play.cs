using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene and runs its frames as the example does.
/// </summary>
static class Play
{
    public static void Load(string scene, int seed = 7)
    {
        Scenes.Register();
        Scenes.Seed = seed;
        Time.timeScale = 1f;
        Engine.Load(scene);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(1f / 60f);
        }
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Clicks a shown button, as the scene's wiring would, and runs one frame.
    /// </summary>
    public static void Click(string name)
    {
        Object.FindObjectsOfType<Button>().Single(b => b.gameObject.name == name && b.enabled).onClick.Invoke();
        Frames(1);
    }

    /// <summary>
    /// Moves the player as PlayerManager does when a room is generated.
    /// </summary>
    public static void Teleport(PlayerManager player, Vector3 position)
    {
        var controller = player.GetComponent<CharacterController>();
        controller.enabled = false;
        player.transform.position = position;
        controller.enabled = true;
    }

    /// <summary>
    /// The distance on the ground.
    /// </summary>
    public static float Flat(Vector3 a, Vector3 b)
    {
        Vector3 difference = a - b;
        difference.y = 0f;
        return difference.magnitude;
    }

    /// <summary>
    /// Moves room by room along the critical path to the home room, as its exits would.
    /// </summary>
    public static void EnterRoomsToHome()
    {
        var home = Find<LinearWithSideRooms>().HomeLoc;
        var step = new Vector2Int(System.Math.Sign(home.x), System.Math.Sign(home.y));
        for (var cell = step; cell != home + step; cell += step)
        {
            Find<Generator>().MoveToRoom(cell);
            Frames(40);
        }
    }
}
