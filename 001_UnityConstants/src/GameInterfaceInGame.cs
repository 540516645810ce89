using UnityEngine;
using DG.Tweening;
using Sequence = DG.Tweening.Sequence;
using System;
using TalteBex;

/// <summary>
/// In-game overlay that flashes a timed warning.
/// </summary>
public class GameInterfaceInGame : GameInterface
{
	[Header("Warning")]
	[SerializeField]
	private GameObject rootWarning;
	[SerializeField]
	private CanvasGroup groupWarning;
	[SerializeField]
	private RectTransform transformWarningLight;
	[SerializeField]
	private CanvasGroup groupWarningLight;
	[SerializeField]
	private AudioSource uiSoundWarning;

	private Sequence uiSequenceWarning;

	private void Awake()
	{
		Singleton<GameInterfaceInGame>.Instance = this;
	}

	/// <summary>
	/// Runs for 5 s: fade in over 1 s; from 0.5 s the light sweeps from x -170 to 170 while fading
	/// in for 0.5 s and out for 0.5 s; the panel fades out from 4 s and is hidden at 5 s. A new
	/// trigger resets alpha and position and stops an earlier sequence.
	/// </summary>
	public void TriggerWarning(Action _callback = null)
	{
		rootWarning.SetActive(true);
		groupWarning.alpha = 0f;
		groupWarningLight.alpha = 0f;
		transformWarningLight.localPosition = new Vector3(-170f, 0f, 0f);
		uiSoundWarning.Play();

		if (uiSequenceWarning != null)
			uiSequenceWarning.Kill();
		uiSequenceWarning = DOTween.Sequence();
		uiSequenceWarning.Insert(0f, DOTween.To(x =>
		{
			groupWarning.alpha = x;
		}, 0f, 1f, 1f));
		uiSequenceWarning.Insert(0.5f, transformWarningLight.DOLocalMoveX(170f, 1f).SetEase(Ease.InOutSine));
		uiSequenceWarning.Insert(0.5f, DOTween.To(x =>
		{
			groupWarningLight.alpha = x;
		}, 0f, 1f, 0.5f));
		uiSequenceWarning.Insert(1f, DOTween.To(x =>
		{
			groupWarningLight.alpha = x;
		}, 1f, 0f, 0.5f));
		uiSequenceWarning.Insert(4f, DOTween.To(x =>
		{
			groupWarning.alpha = x;
		}, 1f, 0f, 1f));
		uiSequenceWarning.InsertCallback(5f, delegate ()
		{
			rootWarning.SetActive(false);
			if (_callback != null)
				_callback.Invoke();
		});
		uiSequenceWarning.Play();
	}
}
