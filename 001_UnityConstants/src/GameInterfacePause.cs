/*
 * Fades the pause panel in and out over half a second and forwards its two buttons to the gameplay
 * scene, which it reaches through that scene's singleton. Awake registers this panel under the
 * same Singleton type.
 */
using UnityEngine;
using DG.Tweening;

public class GameInterfacePause : GameInterface
{
	[SerializeField]	private GameObject				root;
	[SerializeField]	private CanvasGroup				group;
	[SerializeField]	private AudioSource				uiSound;
	private	DG.Tweening.Sequence						uiSequence;

	private void Awake()
	{
		TalteBex.Singleton<GameInterfacePause>.Instance = this;
	}

	public void Show(System.Action _callback = null)
	{
		root.SetActive(true);
		SetButton(false);
		group.alpha = 0;
		uiSequence = DG.Tweening.DOTween.Sequence();
		uiSequence.Insert(0, DG.Tweening.DOTween.To(delegate(float x) {
			group.alpha = x;
		}, 0, 1, 0.5f));
		// The callback time equals the fade length, so the buttons come back and _callback runs
		// just as alpha reaches 1.
		uiSequence.InsertCallback(0.5f, delegate {
			SetButton(true);
			if(_callback != null)
			{
				_callback();
			}
		});
		uiSequence.Play();
	}

	public void Hide(System.Action _callback = null)
	{
		SetButton(false);
		group.alpha = 1;
		uiSequence = DG.Tweening.DOTween.Sequence();
		uiSequence.Insert(0, DG.Tweening.DOTween.To(delegate(float x) {
			group.alpha = x;
		}, 1, 0, 0.5f));
		uiSequence.InsertCallback(0.5f, delegate {
			root.SetActive(false);
			if(_callback != null)
			{
				_callback();
			}
		});
		uiSequence.Play();
	}

	public void OnButtonResume()
	{
		// Both buttons play the click sound and call SetButton(false) before handing off to
		// GameSceneGameplay, here through HidePause and below through ExitFromPause.
		uiSound.Play();
		SetButton(false);
		TalteBex.Singleton<GameSceneGameplay>.Instance.HidePause();
	}

	public void OnButtonExit()
	{
		uiSound.Play();
		SetButton(false);
		TalteBex.Singleton<GameSceneGameplay>.Instance.ExitFromPause();
	}
}
