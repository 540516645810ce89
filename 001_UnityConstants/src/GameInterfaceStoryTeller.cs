/*
 * Steps through the lores strings one page at a time. Each page is typed out by typo, whose finish
 * callback fades in the next button. Each press of that button advances the index and hides the
 * button until the next page is typed, or raises onFinish after the last page. The single seq
 * field drives every button fade and is killed before any new fade starts.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class GameInterfaceStoryTeller : GameInterface {

    public string[] lores;
    [SerializeField]
    private TextAnimationTypo typo;
    [SerializeField]
    private AudioSource uiTap;

    [SerializeField]
    private VRUserInterface buttonNext;
    [SerializeField]
    private CanvasGroup groupButtonNext;

    [SerializeField]
    private Sequence seq;

    /// <summary>
    /// Stays at -1 until ResetAndShow sets it to 0.
    /// </summary>
    private int index = -1;

    public Action onFinish;

    public void ResetAndShow()
    {
        // lores must hold at least one entry, because the first page is read straight away.
        index = 0;
        typo.onFinish = OnTypoFinish;
        typo.Play(lores[0]);
        if (seq != null)
            seq.Kill();
        buttonNext.IsActive = false;
        groupButtonNext.alpha = 0.0f;
    }

    public void OnButtonNext()
    {
        uiTap.Play();
        // With three lores, presses move index to 1 and 2 and show pages two and three; the third
        // press makes it 3 and raises onFinish.
        index++;
        if(index < lores.Length)
        {
            typo.onFinish = OnTypoFinish;
            typo.Play(lores[index]);
            HideNextButton();
        }
        else
        {
            HideNextButton();
            if(onFinish != null)
                onFinish();
        }
    }

    private void OnTypoFinish()
    {
        ShowNextButton();
    }

    public void ShowNextButton()
    {
        groupButtonNext.alpha = 0.0f;
        if (seq != null)
            seq.Kill();
        seq = DOTween.Sequence();
        // The button becomes active only after its 0.5 s fade-in completes, so it can't be pressed
        // while transparent.
        buttonNext.IsActive = false;

        seq.Append(DOTween.To((x) => groupButtonNext.alpha = x, 0.0f, 1.0f, 0.5f));
        seq.AppendCallback(() =>
        {
            buttonNext.IsActive = true;
        });
        seq.Play();
    }

    public void HideNextButton()
    {
        groupButtonNext.alpha = 1.0f;
        if (seq != null)
            seq.Kill();
        seq = DOTween.Sequence();
        buttonNext.IsActive = false;

        seq.Append(DOTween.To((x) => groupButtonNext.alpha = x, 1.0f, 0.0f, 0.3f));
        seq.Play();
    }

}
