/*
 * Owns the in-game HUD and screens. Init finds the cursor and fade plane among its children and
 * hides the pause screen; OnUpdate refreshes the panic readout and toggles pause on Escape.
 * Winning or losing fades the game out, sets the game-over state and shows the result screen after
 * the fade. A win increments Game.NumWins, which scales the next level's enemy count; a loss
 * resets it to zero.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    protected static UIManager sInstance;
    public static UIManager Instance
    {
        get 
        {
            if (sInstance == null)
            {
                // Found once and cached; the scene is searched again only after the cached
                // instance compares equal to null.
                sInstance = GameObject.FindObjectOfType<UIManager>();
            }

            return sInstance;
        }
    }

    protected GameCursor m_cursor;

    public GameCursor Cursor
    {
        get { return m_cursor; }
    }

    public FadePlane FadePlane { get; private set; }

    public TMPro.TextMeshProUGUI panicMeterText;
    public WinScreen winScreen;
    public GameObject pauseScreen;

    // METHODS //

    public void Init()
    {
        m_cursor = GetComponentInChildren<GameCursor>();
        FadePlane = GetComponentInChildren<FadePlane>();

        panicMeterText.DOFade(1f, 0.5f);

        pauseScreen.SetActive(false);
    }

    public void OnUpdate(float dt)
    {
        // Rebuilt every frame from the player's panic value.
        SetPanicMeterText("Panic: " + PlayerManager.Instance.GetPanicVal());

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles pause based on whether the pause screen is currently showing.
            if (pauseScreen.activeInHierarchy)
            {
                HidePauseScreen();
            } else
            {
                ShowPauseScreen();
            }
        }
    }

    public void SetPanicMeterText(string text)
    {
        panicMeterText.text = text;
    }

    public void ShowWinScreen()
    {
        StartCoroutine(ShowWinCoroutine());
        panicMeterText.DOFade(0f, 0.5f);
        Game.Instance.SetState(Game.GameState.GameOver);
        Game.NumWins++;
    }

    public void ShowLoseScreen() 
    {
        StartCoroutine(ShowLoseCoroutine());
        panicMeterText.DOFade(0f, 0.5f);
        Game.Instance.SetState(Game.GameState.GameOver);
        Game.NumWins = 0;
    }

    private IEnumerator ShowWinCoroutine()
    {
        FadePlane.FadeOutGame(0.5f);
        // Waits out the half-second fade, so the result appears over a darkened screen.
        yield return new WaitForSeconds(0.5f);
        winScreen.ShowWin();
    }

    private IEnumerator ShowLoseCoroutine()
    {
        FadePlane.FadeOutGame(0.5f);
        yield return new WaitForSeconds(0.5f);
        winScreen.ShowLose();
    }

    public void ShowPauseScreen()
    {
        Game.Instance.SetPaused(true);
        pauseScreen.SetActive(true);
    }

    public void HidePauseScreen()
    {
        Game.Instance.SetPaused(false);
        pauseScreen.SetActive(false);
    }

    public void OnResumeClicked()
    {
        HidePauseScreen();
    }

    public void OnMainMenuClicked()
    {
        // The pause screen is closed and the game unpaused before the one-second fade and scene
        // load.
        HidePauseScreen();
        StartCoroutine(LoadMainMenuCoroutine());
    }

    public IEnumerator LoadMainMenuCoroutine()
    {
        FadePlane.FadeOutGame(1.0f);
        yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene("MainMenu");
    }
}
