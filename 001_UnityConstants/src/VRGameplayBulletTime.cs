/*
 * Fades a full-screen overlay in or out over half a second of unscaled time. Both directions share
 * one progress value, so reversing midway continues from where the fade stands. Alpha follows an
 * eased curve of that progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class VRGameplayBulletTime : TalteBex.CacheBehaviourInstance<VRGameplayBulletTime>
{

    private const float SEC = .5f;

    [SerializeField] private CanvasGroup group;
    [SerializeField] private Image image;

    private Coroutine coroutine;
    /// <summary>
    /// Progress from 0 to 1; the last frame of a fade can leave it slightly past either end.
    /// </summary>
    private float currentLerp;

    public void FadeOut()
    {
        // Nothing to do when the overlay is already invisible.
        if (group.alpha == 0)
        {
            return;
        }
        Coroutine(ref coroutine, CoroutineFadeOut());
    }

    public void FadeIn()
    {
        // The eased alpha reaches 1 before the fade does, so the fade's own value is checked.
        if (currentLerp >= 1)
        {
            return;
        }
        Coroutine(ref coroutine, CoroutineFadeIn());
    }

    IEnumerator CoroutineFadeIn()
    {
        // The image is turned on before fading in, and off only after a fade out has finished.
        image.enabled = true;
        while (currentLerp < 1)
        {
            currentLerp += Time.unscaledDeltaTime / SEC;
            group.alpha = Easing.QuintEaseOut(currentLerp, 0, 1, 1);
            yield return null;
        }
        group.alpha = 1;
    }

    IEnumerator CoroutineFadeOut()
    {
        while (currentLerp > 0)
        {
            currentLerp -= Time.unscaledDeltaTime / SEC;
            group.alpha = Easing.QuintEaseOut(currentLerp, 0, 1, 1);
            yield return null;
        }
        group.alpha = 0;
        image.enabled = false;
    }

}
