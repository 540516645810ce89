/*
 * A base for interface screens that switches all its buttons on or off together. It also plays a
 * timed reveal, in which a text fades in and slides while a light slides across it, flashing in
 * and out.
 */
using TalteBex;
using UnityEngine;
using DG.Tweening;
using Sequence = DG.Tweening.Sequence;

public class GameInterface : CacheBehaviour {
    [SerializeField]
    private VRUserInterface[] buttons;

    protected void SetButton(bool _active) {
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].IsActive = _active;
        }
    }

    protected void PlayTextEffect(RectTransform _textTransform, CanvasGroup _textGroup, RectTransform _lightTransform, CanvasGroup _lightGroup, float _moveText, float _moveLight, float _time) {
        Sequence mySequence = DOTween.Sequence();
        // With _time 1: the text fades in over 0–0.5 s and slides over 0–1 s; the light slides
        // over 0.5–1.5 s, fades in over 0.5–1 s and fades out over 1–1.5 s.
        mySequence.Insert(0, DOTween.To((x) => _textGroup.alpha = x, 0, 1, _time / 2));
        // The move is relative to the current local x, so calling again without resetting shifts
        // the text further.
        mySequence.Insert(0, _textTransform.DOLocalMoveX(_textTransform.localPosition.x + _moveText, _time).SetEase(Ease.OutExpo));
        mySequence.Insert(_time / 2, _lightTransform.DOLocalMoveX(_lightTransform.localPosition.x + _moveLight, _time).SetEase(Ease.InOutSine));
        mySequence.Insert(_time / 2, DOTween.To((x) => _lightGroup.alpha = x, 0, 1, _time / 2));
        mySequence.Insert(_time, DOTween.To((x) => _lightGroup.alpha = x, 1, 0, _time / 2));
        mySequence.Play();
    }
}
