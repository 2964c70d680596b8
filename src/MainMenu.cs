/*
 * Runs the main menu. On start, the screen fades up from black over one second and the main panel
 * is shown. Button clicks swap between the main and controls panels. Play fades to black before
 * loading the first level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public FadePlane fadePlane;

    public GameObject mainPanel;
    public GameObject controlsPanel;

    public void Start()
    {
        fadePlane.gameObject.SetActive(true);
        fadePlane.FadeInGame(1f);

        ShowMainPanel();
    }

    private void ShowMainPanel()
    {
        mainPanel.SetActive(true);
        controlsPanel.SetActive(false);
    }

    public void OnPlayClicked()
    {
        StartCoroutine(PlayCoroutine());
    }

    public void OnControlsClicked()
    {
        mainPanel.SetActive(false);
        controlsPanel.SetActive(true);
    }

    public void OnControlsBackClicked()
    {
        ShowMainPanel();
    }

    public void OnExitGameClicked()
    {
        Application.Quit();
    }

    private IEnumerator PlayCoroutine()
    {
        fadePlane.FadeOutGame(1f);
        // The wait matches the one-second fade, so the scene switches only once the screen is
        // fully dark.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Level_1");
    }
}
