/*
 * Shows a two-choice prompt in stages: first the header, then the Yes row, then the No row, and
 * only after that are the buttons enabled. Each row fades its background in over 1 s while a
 * PlayTextEffect call animates its text and light. OnButtonContinueHold calls
 * GameSceneGameplay.ContinueGame and OnButtonExitHold calls ExitToMainMenuGame; both switch the
 * buttons off first. Hide fades the whole group out over 1 s and then deactivates root.
 */
using UnityEngine;
using DG.Tweening;
using Sequence = DG.Tweening.Sequence;
using System;
using TalteBex;

public class GameInterfaceContinue : GameInterface
{
	[SerializeField]
	private GameObject root;
	[SerializeField]
	private CanvasGroup group;
	[SerializeField]
	private RectTransform transformHeader;
	[SerializeField]
	private CanvasGroup groupHeader;
	[SerializeField]
	private RectTransform transformHeaderLight;
	[SerializeField]
	private CanvasGroup groupHeaderLight;
	[SerializeField]
	private CanvasGroup groupHeaderBackground;
	[SerializeField]
	private RectTransform transformYes;
	[SerializeField]
	private CanvasGroup groupYes;
	[SerializeField]
	private RectTransform transformYesLight;
	[SerializeField]
	private CanvasGroup groupYesLight;
	[SerializeField]
	private CanvasGroup groupYesBackground;
	[SerializeField]
	private RectTransform transformNo;
	[SerializeField]
	private CanvasGroup groupNo;
	[SerializeField]
	private RectTransform transformNoLight;
	[SerializeField]
	private CanvasGroup groupNoLight;
	[SerializeField]
	private CanvasGroup groupNoBackground;
	[SerializeField]
	private AudioSource uiSound;

	private Sequence uiSequence;

	private void Awake()
	{
		Singleton<GameInterfaceContinue>.Instance = this;
	}

	public void Show(Action _callback = null)
	{
		root.SetActive(true);
		SetButton(false);
		// The outer group is fully opaque while every part starts at 0, so each row appears only
		// through its own tweens.
		group.alpha = 1f;
		groupHeaderBackground.alpha = 0f;
		groupHeader.alpha = 0f;
		groupHeaderLight.alpha = 0f;
		groupYes.alpha = 0f;
		groupYesLight.alpha = 0f;
		groupYesBackground.alpha = 0f;
		groupNo.alpha = 0f;
		groupNoLight.alpha = 0f;
		groupNoBackground.alpha = 0f;
		// Start positions are offset by 32 on x; PlayTextEffect is passed -32, so each text slides
		// back by that amount while its light sweeps across.
		transformHeader.localPosition = new Vector3(32f, 256f, 0f);
		// Each light starts left of its row. The header light is passed 920, twice its -460 start;
		// the Yes and No lights are passed 500, twice their -250 start.
		transformHeaderLight.localPosition = new Vector3(-460f, 12f, 0f);
		transformYes.localPosition = new Vector3(32f, 72f, 0f);
		transformNo.localPosition = new Vector3(32f, -48f, 0f);
		transformYesLight.localPosition = new Vector3(-250f, 0f, 0f);
		transformNoLight.localPosition = new Vector3(-250f, 0f, 0f);

		uiSequence = DOTween.Sequence();
		// Timeline: header at 0 s, Yes at 1 s and No at 1.5 s, each background fading in over 1 s.
		// The No fade ends at 2.5 s, when the buttons are enabled and _callback runs.
		uiSequence.Insert(0f, DOTween.To(x =>
		{
			groupHeaderBackground.alpha = x;
		}, 0f, 1f, 1f));
		uiSequence.InsertCallback(0f, delegate ()
		{
			PlayTextEffect(transformHeader, groupHeader, transformHeaderLight, groupHeaderLight, -32f, 920f, 1f);
		});
		uiSequence.Insert(1f, DOTween.To(x =>
		{
			groupYesBackground.alpha = x;
		}, 0f, 1f, 1f));
		uiSequence.InsertCallback(1f, delegate ()
		{
			PlayTextEffect(transformYes, groupYes, transformYesLight, groupYesLight, -32f, 500f, 1f);
		});
		uiSequence.Insert(1.5f, DOTween.To(x =>
		{
			groupNoBackground.alpha = x;
		}, 0f, 1f, 1f));
		uiSequence.InsertCallback(1.5f, delegate ()
		{
			PlayTextEffect(transformNo, groupNo, transformNoLight, groupNoLight, -32f, 500f, 1f);
		});
		uiSequence.InsertCallback(2.5f, delegate ()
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
		// The parts keep the alpha Show gave them; only the outer group fades, from 1 to 0 over 1
		// s.
		group.alpha = 1f;

		uiSequence = DOTween.Sequence();
		uiSequence.Insert(0f, DOTween.To(x =>
		{
			group.alpha = x;
		}, 1f, 0f, 1f));
		// Inserted at 1 s, where the fade ends, so root goes off only once the panel is invisible.
		uiSequence.InsertCallback(1f, delegate ()
		{
			root.SetActive(false);
			if (_callback != null)
				_callback.Invoke();
		});
		uiSequence.Play();
	}

	public void OnButtonContinueHold()
	{
		uiSound.Play();
		// Buttons are disabled before the scene call, so no second choice can be made.
		SetButton(false);
		Singleton<GameSceneGameplay>.Instance.ContinueGame();
	}

	public void OnButtonExitHold()
	{
		uiSound.Play();
		SetButton(false);
		Singleton<GameSceneGameplay>.Instance.ExitToMainMenuGame();
	}
}
