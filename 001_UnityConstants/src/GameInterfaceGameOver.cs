/*
 * Plays the end screen as one timeline. The group fades in over 1 s, textCongrat starts at 1 s and
 * textDesc at 3 s. The button group fades in from 7 s to 8 s, and only then are buttons enabled
 * and _callback run. Hide fades group and groupButton out together over 1 s before deactivating
 * root, and the exit handler passes control to scene.GoToMainMenuScene.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class GameInterfaceGameOver : GameInterface
{
	public GameSceneGameOver scene;
	[SerializeField]
	private GameObject root;
	[SerializeField]
	private CanvasGroup group;
	[SerializeField]
	private TextAnimationTypo textCongrat;
	[SerializeField]
	private TextAnimationTypo textDesc;
	[SerializeField]
	private CanvasGroup groupButton;
	[SerializeField]
	private AudioSource uiSound;

	private Sequence uiSequence;

	public void Show(Action _callback = null)
	{
		root.SetActive(true);
		SetButton(false);
		group.alpha = 0f;
		groupButton.alpha = 0f;

		uiSequence = DOTween.Sequence();
		uiSequence.Append(DOTween.To(x =>
		{
			group.alpha = x;
		}, 0f, 1f, 1f));
		uiSequence.AppendCallback(delegate()
		{
			textCongrat.Play();
		});
		uiSequence.AppendInterval(2f);
		uiSequence.AppendCallback(delegate ()
		{
			textDesc.Play();
		});
		uiSequence.AppendInterval(4f);
		uiSequence.Append(DOTween.To(x =>
		{
			groupButton.alpha = x;
		}, 0f, 1f, 1f));
		uiSequence.AppendCallback(delegate()
		{
			SetButton(true);
			if (_callback != null)
				_callback.Invoke();
		});
		uiSequence.Play();
	}

	public void Hide(Action _callback = null)
	{
		SetButton(false);

		uiSequence = DOTween.Sequence();
		uiSequence.Append(DOTween.To(x =>
		{
			group.alpha = x;
		}, 1f, 0f, 1f));
		// Join runs this fade alongside the group fade rather than after it.
		uiSequence.Join(DOTween.To(x =>
		{
			groupButton.alpha = x;
		}, 1f, 0f, 1f));
		uiSequence.AppendCallback(delegate ()
		{
			root.SetActive(false);
			if (_callback != null)
				_callback.Invoke();
		});
		uiSequence.Play();
	}

	public void OnButtonExitHold()
	{
		uiSound.Play();
		SetButton(false);
		scene.GoToMainMenuScene();
	}
}
