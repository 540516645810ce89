/*
 * Drives the end-of-stage results panel. Set stores the finished score and a fresh counter copy.
 * Show hides every panel group and resets every number label to "0", then builds one DOTween
 * sequence that fades the panel in. One second apart, it reveals each row with PlayTextEffect and
 * counts that row's number up from the copy toward the stored score. At the end it fades in the
 * next button, enables it and runs the caller's callback, and pressing the button plays a sound
 * and raises nextButton. Hide fades the whole panel out and deactivates it, and Set must run
 * before Show because Show reads both scores.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameInterfaceResultStage : GameInterface
{
    /// <summary>
    /// Raised by OnButtonNextHold after the tap sound; while it is null a press only plays the
    /// sound.
    /// </summary>
    public Action nextButton;

    /// <summary>
    /// Activated at the start of Show and deactivated only after Hide's fade has finished.
    /// </summary>
    [SerializeField]
    private GameObject      root;
    /// <summary>
    /// Alpha of the whole panel; faded from 0 to 1 over the first second of Show and from 1 to 0 by
    /// Hide.
    /// </summary>
    [SerializeField]
    private CanvasGroup     group;
    /// <summary>
    /// Each row below has a text transform and group plus a light transform and group; the four are
    /// passed together to PlayTextEffect when that row's moment in Show's timeline arrives.
    /// </summary>
    [SerializeField, Space(16)]
    private RectTransform   transformHeader;
    [SerializeField]
    private CanvasGroup     groupHeader;
    [SerializeField]
    private RectTransform   transformHeaderLight;
    [SerializeField]
    private CanvasGroup     groupHeaderLight;
    [SerializeField, Space(16)]
    private RectTransform   transformTime;
    [SerializeField]
    private CanvasGroup     groupTime;
    [SerializeField]
    private RectTransform   transformTimeLight;
    [SerializeField]
    private CanvasGroup     groupTimeLight;
    [SerializeField, Space(16)]
    private RectTransform   transformPlayerScore;
    [SerializeField]
    private CanvasGroup     groupPlayerScore;
    [SerializeField]
    private RectTransform   transformPlayerScoreLight;
    [SerializeField]
    private CanvasGroup     groupPlayerScoreLight;
    [SerializeField, Space(16)]
    private RectTransform   transformPlayerHit;
    [SerializeField]
    private CanvasGroup     groupPlayerHit;
    [SerializeField]
    private RectTransform   transformPlayerHitLight;
    [SerializeField]
    private CanvasGroup     groupPlayerHitLight;
    [SerializeField, Space(16)]
    private RectTransform   transformKillStreak;
    [SerializeField]
    private CanvasGroup     groupKillStreak;
    [SerializeField]
    private RectTransform   transformKillStreakLight;
    [SerializeField]
    private CanvasGroup     groupKillStreakLight;
    [SerializeField, Space(16)]
    private RectTransform   transformScore;
    [SerializeField]
    private CanvasGroup     groupScore;
    [SerializeField]
    private RectTransform   transformScoreLight;
    [SerializeField]
    private CanvasGroup     groupScoreLight;
    [SerializeField, Space(16)]
    private RectTransform   transformRank;
    [SerializeField]
    private CanvasGroup     groupRank;
    [SerializeField]
    private RectTransform   transformRankLight;
    [SerializeField]
    private CanvasGroup     groupRankLight;
    /// <summary>
    /// Faded in from 9 s to 9.5 s of Show; SetButton stays false until 9.5 s, so the button can't
    /// be used while it is still fading.
    /// </summary>
    [SerializeField]
    private CanvasGroup     groupButton;
    [SerializeField]
    private AudioSource     uiSound;

    [SerializeField]
    private Text            textPlayTime;
    [SerializeField]
    private Text            textPlayerScore;
    [SerializeField]
    private Text            textPlayerHit;
    [SerializeField]
    private Text            textKillStreak;
    [SerializeField]
    private Text            textFinalScore;
    [SerializeField]
    private Text            textRank;

    /// <summary>
    /// Running copy that the count-up tweens read from and write back to; its fields move toward
    /// currentScore's values step by step.
    /// </summary>
    private GameplayScore   cacheScore;
    /// <summary>
    /// Target score given to Set; Show takes every tween's end value from it at the moment the
    /// sequence is built.
    /// </summary>
    private GameplayScore   currentScore;

    /// <summary>
    /// Holds the latest sequence built by Show or Hide; each call replaces the reference with a new
    /// sequence.
    /// </summary>
    private Sequence        uiSequence;

    private void Awake()
    {
        // Registers this component so other code can reach it through TalteBex.Singleton.
        TalteBex.Singleton<GameInterfaceResultStage>.Instance = this;
    }

    /// <summary>
    /// Replaces the target and resets the counter copy to a new GameplayScore, so every Show after
    /// a Set counts up from a new GameplayScore's field values.
    /// </summary>
    public void Set(GameplayScore _score)
    {
        currentScore = _score;
        cacheScore = new GameplayScore();
    }

    public void Show(Action _callback = null)
    {
        // The rank text is filled in at once; its group's zero alpha keeps it unseen until the
        // rank row is revealed at 8 s.
        textRank.text = GameplayScore.RankToString(currentScore.rank);

        // The button stays disabled through the whole timeline and is re-enabled only in the 9.5 s
        // callback.
        SetButton(false);
        root.SetActive(true);

        // Every group starts transparent, so rows that have not reached their slot in the sequence
        // stay invisible even though root is already active.
        group.alpha = 0.0f;
        groupHeader.alpha = 0.0f;
        groupHeaderLight.alpha = 0.0f;
        groupTime.alpha = 0.0f;
        groupTimeLight.alpha = 0.0f;
        groupPlayerScore.alpha = 0.0f;
        groupPlayerScoreLight.alpha = 0.0f;
        groupPlayerHit.alpha = 0.0f;
        groupPlayerHitLight.alpha = 0.0f;
        groupKillStreak.alpha = 0.0f;
        groupKillStreakLight.alpha = 0.0f;
        groupScore.alpha = 0.0f;
        groupScoreLight.alpha = 0.0f;
        groupRank.alpha = 0.0f;
        groupRankLight.alpha = 0.0f;
        groupButton.alpha = 0.0f;

        // Each count-up tween starts one second after its row appears, so without this reset the
        // previous run's numbers would be visible during that second.
        textPlayTime.text       = "0";
        textPlayerScore.text    = "0";
        textPlayerHit.text      = "0";
        textKillStreak.text     = "0";
        textFinalScore.text     = "0";

        // Insert places each step at an absolute time: panel fade 0–1 s, header at 1 s, time row
        // at 2 s with its count at 3–3.5 s, and each later row one second after the previous with
        // its count one second after it appears; the final score counts from 7 to 7.5 s, rank
        // appears at 8 s and the button fades from 9 to 9.5 s.
        uiSequence = DOTween.Sequence();
        uiSequence.Insert(0.0f, DOTween.To((x) => group.alpha = x, 0.0f, 1.0f, 1.0f));
        uiSequence.InsertCallback(1.0f, () =>
        {
            PlayTextEffect(transformHeader, groupHeader, transformHeaderLight, groupHeaderLight, -32, 720, 1.0f);
        });
        uiSequence.InsertCallback(2.0f, () =>
        {
            PlayTextEffect(transformTime, groupTime, transformTimeLight, groupTimeLight, -32, 512, 1.0f);
        });
        // Integer tween from cacheScore.playTime to currentScore.playTime over 0.5 s; each step
        // stores the value back into the copy and writes it through Number, so the label shows the
        // running count.
        uiSequence.Insert(3.0f, DOTween.To(() => cacheScore.playTime, (x) =>
        {
            cacheScore.playTime = x;
            Number(ref textPlayTime, x);
        }, currentScore.playTime, 0.5f));
        uiSequence.InsertCallback(3.0f, () =>
        {
            PlayTextEffect(transformPlayerScore, groupPlayerScore, transformPlayerScoreLight, groupPlayerScoreLight, -32, 512, 1.0f);
        });
        uiSequence.Insert(4.0f, DOTween.To(() => cacheScore.playerScore, (x) =>
        {
            cacheScore.playerScore = x;
            Number(ref textPlayerScore, x);
        }, currentScore.playerScore, 0.5f));
        uiSequence.InsertCallback(4.0f, () =>
        {
            PlayTextEffect(transformPlayerHit, groupPlayerHit, transformPlayerHitLight, groupPlayerHitLight, -32, 512, 1.0f);
        });
        uiSequence.Insert(5.0f, DOTween.To(() => cacheScore.playerDamageScore, (x) =>
        {
            cacheScore.playerDamageScore = x;
            // The damage value is shown negated: a damage score of 150 displays as "-150" in the
            // negative color, while 0 shows "0" in the positive color.
            Number(ref textPlayerHit, -x);
        }, currentScore.playerDamageScore, 0.5f));
        uiSequence.InsertCallback(5.0f, () =>
        {
            PlayTextEffect(transformKillStreak, groupKillStreak, transformKillStreakLight, groupKillStreakLight, -32, 512, 1.0f);
        });
        uiSequence.Insert(6.0f, DOTween.To(() => cacheScore.killStreakScore, (x) =>
        {
            cacheScore.killStreakScore = x;
            Number(ref textKillStreak, x);
        }, currentScore.killStreakScore, 0.5f));
        uiSequence.InsertCallback(6.0f, () =>
        {
            PlayTextEffect(transformScore, groupScore, transformScoreLight, groupScoreLight, -32, 512, 1.0f);
        });
        uiSequence.Insert(7.0f, DOTween.To(() => cacheScore.final, (x) =>
        {
            cacheScore.final = x;
            Number(ref textFinalScore, x);
        }, currentScore.final, 0.5f));
        uiSequence.InsertCallback(8.0f, () =>
        {
            PlayTextEffect(transformRank, groupRank, transformRankLight, groupRankLight, -32, 480, 1.0f);
        });
        uiSequence.Insert(9.0f, DOTween.To((x) => groupButton.alpha = x, 0.0f, 1.0f, 0.5f));
        // The caller's callback runs only after the whole timeline has played, not when Show
        // returns.
        uiSequence.InsertCallback(9.5f, () =>
        {
            SetButton(true);
            if (_callback != null)
                _callback.Invoke();
        });
        uiSequence.Play();
    }

    public void Hide(Action _callback = null)
    {
        // The button is disabled before the fade starts, so it can't be pressed while the panel
        // disappears.
        SetButton(false);
        // Forcing alpha to 1 makes the fade always start from fully visible, even if Hide is
        // called while Show's fade-in is still running.
        group.alpha = 1.0f;

        uiSequence = DOTween.Sequence();
        // Append runs steps one after another, so root is deactivated and the callback runs only
        // after the 1 s fade has ended.
        uiSequence.Append(DOTween.To((x) => group.alpha = x, 1.0f, 0.0f, 1.0f));
        uiSequence.AppendCallback(() =>
        {
            root.SetActive(false);
            if (_callback != null)
                _callback.Invoke();
        });
        uiSequence.Play();
    }

    public void OnButtonNextHold()
    {
        // The sound plays whether or not anything listens on nextButton.
        uiSound.Play();
        if (nextButton != null)
            nextButton.Invoke();
    }

    /// <summary>
    /// Colors the label by sign before writing it: any value below zero uses the negative UI color,
    /// and zero or above uses the positive one; for example, -5 turns the label ColorNegativeUIText
    /// and shows "-5".
    /// </summary>
    private void Number(ref Text _text, int _number)
    {
        if(_number < 0) _text.color = GameOption.ColorNegativeUIText;
        else _text.color = GameOption.ColorPositiveUIText;
        _text.text = _number.ToString();
    }
}
