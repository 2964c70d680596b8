/*
 * Central game loop. At start it builds the level, initialises the UI, player and enemy managers,
 * and enters the first room. After that, while the state is Running, it drives the managers and
 * every registered component each frame with a scaled delta time. Components may register at any
 * time. An unregistration requested during an update is deferred to the start of the next update,
 * so the list is not changed while it is being iterated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Game : MonoBehaviour
{
    private static Game sInstance;
    public static Game Instance {
        get {
            if (sInstance == null) {
                sInstance = FindObjectOfType<Game>();
            }
            return sInstance;
        }
    }

    public enum GameState {
        Init,
        Running,
        ChangingLevel,
        GameOver,
        Shutdown
    }

    private List<IGameComponent> gameComponents = new List<IGameComponent>();
    private List<IGameComponent> toUnregister = new List<IGameComponent>();
    /// <summary>
    /// Static, so it persists when the scene reloads; LinearWithSideRooms adds it to the path
    /// length and half of it to the side-room count.
    /// </summary>
    public static int NumWins = 0;

    public Generator generator;
    private GameState state;
    /// <summary>
    /// True while Update iterates the component list; UnregisterComponent reads it to decide
    /// whether to defer removal.
    /// </summary>
    private bool updating;
    /// <summary>
    /// Scales the dt passed to every manager and component. SetPaused also sets Unity's
    /// Time.timeScale, while WinTrigger sets only this value.
    /// </summary>
    public float TimeScale { get; set; }

    /// <summary>
    /// Keeps the first Game to wake as the instance; a later one does not replace it.
    /// </summary>
    private void Awake() {
        if (sInstance == null)
        {
            sInstance = this;
        }
        TimeScale = 1f;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Order matters here. The layout must exist before any room is built, and
        // EnemyManager.Init must subscribe to room events before the first room, at cell (0, 0),
        // is generated.
        generator.Generate();
        UIManager.Instance.Init();
        PlayerManager.Instance.Init();
        EnemyManager.Instance.Init();
        generator.MoveToRoomImmediate(Vector2Int.zero);

        // Components that registered while the state was still Init, including objects of the
        // first room, are started here. Running is set only afterwards, so none of them is started
        // twice.
        foreach (var component in gameComponents) {
            component.OnStart();
        }
        state = GameState.Running;
        UIManager.Instance.FadePlane.FadeInGame(1f);
    }

    // Update is called once per frame
    void Update()
    {
        // Init, ChangingLevel, GameOver and Shutdown all freeze updates, including the managers'
        // updates.
        if (state != GameState.Running) { return; }

        updating = true;

        // Flushes removals deferred during the previous update, calling OnUnregister after each
        // removal.
        foreach (var comp in toUnregister) {
            gameComponents.Remove(comp);
            comp.OnUnregister();
        }
        toUnregister.Clear();

        // Zero when paused or after a win, so components still run but see no elapsed time.
        float dt = Time.deltaTime * TimeScale;

        // Each manager and component is wrapped separately, so an exception is logged without
        // skipping the rest of the frame.
        try {
            UIManager.Instance.OnUpdate(dt);
        }
        catch (Exception ex) {
            Debug.LogError(ex);
        }

        try {
            PlayerManager.Instance.OnUpdate(dt);
        }
        catch (Exception ex) {
            Debug.LogError(ex);
        }

        try {
            EnemyManager.Instance.OnUpdate(dt);
        }
        catch (Exception ex) {
            Debug.LogError(ex);
        }

        foreach (var comp in gameComponents) {
            try {
                comp.OnUpdate(dt);
            }
            catch (Exception ex) {
                Debug.LogError(ex);
            }
        }

        updating = false;
    }

    /// <summary>
    /// Shutdown is set first so that later registrations are refused; then every remaining
    /// component is unregistered directly.
    /// </summary>
    private void OnDestroy() {
        state = GameState.Shutdown;
        foreach (var comp in gameComponents) {
            comp.OnUnregister();
        }
        gameComponents.Clear();
    }

    public void GameOver() {
        Debug.Log("----GAME OVER----");
        UIManager.Instance.ShowLoseScreen();
    }

    public void SetState(GameState gameState) {
        this.state = gameState;
    }

    /// <summary>
    /// Setting Unity's global scale as well also halts physics and timers based on scaled time,
    /// such as WaitForSeconds.
    /// </summary>
    public void SetPaused(bool paused) {
        if (paused)
        {
            TimeScale = 0f;
            Time.timeScale = 0f;
        } else
        {
            TimeScale = 1f;
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Refused during shutdown. Components added while Running or ChangingLevel are started at
    /// once, because the start loop in Start has already run. During Init they wait for that loop.
    /// </summary>
    public void RegisterComponent(IGameComponent component) {
        if (state == GameState.Shutdown) {
            return;
        } else {
            gameComponents.Add(component);
            if (state == GameState.Running || state == GameState.ChangingLevel) {
                component.OnStart();
            }
        }
    }

    /// <summary>
    /// While Update is iterating, removal is queued and OnUnregister runs at the start of the next
    /// update; otherwise both happen immediately.
    /// </summary>
    public void UnregisterComponent(IGameComponent component) {
        if (updating) {
            toUnregister.Add(component);
        } else {
            gameComponents.Remove(component);
            component.OnUnregister();
        }
    }
}
