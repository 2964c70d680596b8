/*
 * Fades a full-screen image to opaque or clear with DOTween. Each call kills the previous tween
 * first, so two fades never compete over the same alpha.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FadePlane : MonoBehaviour
{
    public Image image;
    private Tweener tweener;

    public void FadeOutGame(float duration = 0.25f)
    {
        if (tweener != null)
            tweener.Kill();

        // The image is enabled before fading out so that it is visible while it darkens.
        image.enabled = true;
        tweener = image.DOFade(1f, duration);
    }

    public void FadeInGame(float duration = 0.25f)
    {
        if (tweener != null)
            tweener.Kill();

        tweener = image.DOFade(0f, duration).OnComplete(() =>
        {
            //disable the image after fade so it can still be raycast through
            image.enabled = false;
        });
    }
}
