/*
 * Shows the end-of-run message and a button. Everything is hidden and disabled on Awake; ShowWin
 * or ShowLose then fills the texts, records the outcome and fades them in. Clicking the button
 * fades everything out over one second, then loads the first level after a win or the main menu
 * after a loss.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{
    // Text strings, left in for potential changes, don't really need to edit these here
    public string winText1 = "";
    public string winText2 = "";
    public string winText3 = "";
    public string winText4 = "";
    public string loseText = "You didn't make it home :(";

    public string winBtnText = "You awake in a forest...";
    public string loseBtnText = "Main Menu";

    public TMPro.TextMeshProUGUI text;
    public Button replayButton;
    public TMPro.TextMeshProUGUI buttonText;

    public bool isWin;

    public void Awake()
    {
        // Starts invisible: both texts at zero alpha, the button image faded almost instantly, and
        // the components disabled until a result is shown.
        text.alpha = 0f;
        buttonText.alpha = 0f;
        replayButton.image.DOFade(0f, 0.01f);
        SetUiEnabled(false);
    }

    private void SetUiEnabled(bool newEnabled)
    {
        text.enabled = newEnabled;
        buttonText.enabled = newEnabled;
        replayButton.enabled = newEnabled;
    }

    public void ShowWin()
    {
        isWin = true;
        SetUiEnabled(true);
        text.text = winText1;
        buttonText.text = winBtnText;
        StartCoroutine(FadeIn(true));
    }

    public void ShowLose()
    {
        isWin = false;
        SetUiEnabled(true);
        text.text = loseText;
        buttonText.text = loseBtnText;
        StartCoroutine(FadeIn(false));
    }

    public IEnumerator FadeIn(bool win)
    {
        text.DOFade(1f, 0.5f);

        // On a win, three more lines are appended at 1.5-second steps, so the button appears about
        // 5.5 seconds in; after a loss it appears after 1 second.
        yield return new WaitForSeconds(1f);
        if (win)
        {
            text.text += "\n" + winText2;

            yield return new WaitForSeconds(1.5f);

            text.text += "\n" + winText3;

            yield return new WaitForSeconds(1.5f);

            text.text += "\n" + winText4;

            yield return new WaitForSeconds(1.5f);
        }

        replayButton.image.DOFade(1f, 0.5f);
        buttonText.DOFade(1f, 0.5f);
    }

    public IEnumerator RestartCoroutine(bool win)
    {
        text.DOFade(0f, 1f);

        replayButton.image.DOFade(0f, 1f);
        buttonText.DOFade(0f, 1f);

        yield return new WaitForSeconds(1f);
        if (win)
        {
            SceneManager.LoadScene("Level_1");
        } else
        {
            SceneManager.LoadScene("MainMenu");
        }
    }

    public void OnReplayButtonClick()
    {
        // Uses the outcome stored by ShowWin or ShowLose to pick the scene to load.
        StartCoroutine(RestartCoroutine(isWin));
    }
}
