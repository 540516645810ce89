/*
 * Keeps the linked interface element active from start; ActiveBillBoard switches it off and fades
 * the canvas group from transparent to opaque over one second.
 */
using DG.Tweening;
using UnityEngine;

public class CreditsBillboard : MonoBehaviour {
    [SerializeField]
    private VRUserInterface ui;
    [SerializeField]
    private CanvasGroup group;

    private Sequence seq;

    private void Start() {
        ui.IsActive = true;
    }

    public void ActiveBillBoard() {
        ui.IsActive = false;
        Sequence seq = DOTween.Sequence();
        seq.Insert(0f, DOTween.To((x) => group.alpha = x, 0f, 1f, 1f));
        seq.Play();
    }
}
