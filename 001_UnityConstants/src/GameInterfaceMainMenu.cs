/*
 * Drives the main-menu panel: Show and Hide fade CanvasGroups with DOTween sequences, and
 * ShowStory and HideStory fade a second panel that holds the start choices. Each button handler
 * plays uiSound, switches off both button sets, fades out the story panel if it is up, and then
 * hands navigation to the scene field. The same field supplies the save data that decides whether
 * Continue is offered. isShowingStory is the shared flag: it stops the start button from opening
 * the story panel twice and tells the other handlers whether to fade it out.
 */
using UnityEngine;
using DG.Tweening;

public class GameInterfaceMainMenu : GameInterface
{
	public GameSceneMainMenu					scene;
	[SerializeField]	private GameObject				root;
	[SerializeField]	private CanvasGroup				group;
	[SerializeField]	private CanvasGroup				groupButton;
	[SerializeField]	private CanvasGroup				groupStory;
	[SerializeField]	private CanvasGroup				buttonGroupContinue;
	[SerializeField]	private VRUserInterface			buttonContinue;
	[SerializeField]	private VRUserInterface[]		startButtonGroup;
	[SerializeField]	private GameObject				logo;
	[SerializeField]	private GameObject				start;
	[SerializeField]	private GameObject				credits;
	[SerializeField]	private AudioSource				uiSound;
	/// <summary>
	/// Set at the start of ShowStory and HideStory, not when their fades end, so it holds the
	/// requested state even while a fade is still running.
	/// </summary>
	private	bool										isShowingStory;
	private	DG.Tweening.Sequence						uiSequence;
	private DG.Tweening.Sequence						uiSequenceStart;

	/// <summary>
	/// Append queues tweens one after another, so group fades in over one second and then
	/// groupButton over the next second. Buttons come back and _callback runs only after both,
	/// about two seconds in. Both alphas are zeroed first so the fade starts from hidden even if
	/// the panel was already visible.
	/// </summary>
	public void Show(System.Action _callback = null)
	{
		group.alpha = 0;
		groupButton.alpha = 0;
		root.SetActive(true);
		SetButton(false);
		SetButtonStart(false);
		uiSequence = DG.Tweening.DOTween.Sequence();
		uiSequence.Append(DG.Tweening.DOTween.To(delegate(float x) {
			group.alpha = x;
		}, 0, 1, 1));
		uiSequence.Append(DG.Tweening.DOTween.To(delegate(float x) {
			groupButton.alpha = x;
		}, 0, 1, 1));
		uiSequence.AppendCallback(delegate {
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
		group.alpha = 1;
		groupButton.alpha = 1;
		root.SetActive(true);
		SetButton(false);
		SetButtonStart(false);
		uiSequence = DG.Tweening.DOTween.Sequence();
		uiSequence.Append(DG.Tweening.DOTween.To(delegate(float x) {
			group.alpha = x;
		}, 1, 0, 1));
		// Join runs this fade alongside the previous one, so Hide takes one second in total rather
		// than two.
		uiSequence.Join(DG.Tweening.DOTween.To(delegate(float x) {
			groupButton.alpha = x;
		}, 1, 0, 1));
		uiSequence.AppendCallback(delegate {
			// The root is deactivated only after the fade has finished, so the panel stays visible
			// while it fades.
			root.SetActive(false);
			if(_callback != null)
			{
				_callback();
			}
		});
		uiSequence.Play();
	}

	private void SetButtonStart(bool _active)
	{
		for(int i = 0; i < startButtonGroup.Length; i++)
		{
			startButtonGroup[i].IsActive = _active;
		}
	}

	public void ShowStory(System.Action _callback = null)
	{
		isShowingStory = true;
		groupStory.alpha = 0;
		SetButtonStart(false);
		buttonContinue.IsActive = false;
		// Continue is offered only when a stage is saved and that stage is not the GameOver
		// marker. An empty continueStage, or GameOver, leaves the button dimmed to 0.25 alpha and
		// inactive.
		bool isContinue = !string.IsNullOrEmpty(scene.saveData.continueStage) && scene.saveData.continueStage != "GameOver";
		if(isContinue)
		{
			buttonGroupContinue.alpha = 1;
		}
		else
		{
			buttonGroupContinue.alpha = 0.25f;
		}
		uiSequenceStart = DG.Tweening.DOTween.Sequence();
		uiSequenceStart.Append(DG.Tweening.DOTween.To(delegate(float x) {
			groupStory.alpha = x;
		}, 0, 1, 0.3f));
		// The start buttons and Continue become active only after the 0.3 second fade, so they
		// cannot be triggered while the panel is still transparent.
		uiSequenceStart.AppendCallback(delegate {
			SetButtonStart(true);
			if(isContinue)
			{
				buttonContinue.IsActive = true;
			}
			else
			{
				buttonContinue.IsActive = false;
			}
			if(_callback != null)
			{
				_callback();
			}
		});
		uiSequenceStart.Play();
	}

	public void HideStory(System.Action _callback = null)
	{
		isShowingStory = false;
		groupStory.alpha = 1;
		SetButtonStart(false);
		uiSequenceStart = DG.Tweening.DOTween.Sequence();
		uiSequenceStart.Append(DG.Tweening.DOTween.To(delegate(float x) {
			groupStory.alpha = x;
		}, 1, 0, 0.3f));
		uiSequenceStart.AppendCallback(delegate {
			if(_callback != null)
			{
				_callback();
			}
		});
		uiSequenceStart.Play();
	}

	public void OnButtonStart()
	{
		uiSound.Play();
		// If the story panel is already showing, a repeated press only plays the sound. Otherwise
		// the main buttons stay off until ShowStory's fade completes and its callback turns them
		// back on.
		if(!isShowingStory)
		{
			SetButton(false);
			ShowStory(delegate {
				SetButton(true);
			});
		}
	}

	public void OnButtonCredits()
	{
		uiSound.Play();
		SetButton(false);
		SetButtonStart(false);
		// HideStory gets no callback and is not waited on, so the navigation call below runs right
		// after its fade starts.
		if(isShowingStory)
		{
			HideStory();
		}
		scene.GoToScene(scene.creditsScene);
	}

	public void OnButtonConfiguration()
	{
		uiSound.Play();
		SetButton(false);
		SetButtonStart(false);
		if(isShowingStory)
		{
			HideStory();
		}
		scene.ShowConfiguration();
	}

	public void OnButtonContinue()
	{
		uiSound.Play();
		SetButton(false);
		SetButtonStart(false);
		if(isShowingStory)
		{
			HideStory();
		}
		// The saved continueStage is used directly as the scene name. ShowStory activates Continue
		// only when this value is non-empty and not GameOver.
		scene.GoToScene(scene.saveData.continueStage);
	}

	public void OnButtonStageSelect()
	{
		uiSound.Play();
		SetButton(false);
		SetButtonStart(false);
		if(isShowingStory)
		{
			HideStory();
		}
		scene.GoToScene(scene.introMissionScene);
	}

	public void OnButtonNewGame()
	{
		uiSound.Play();
		SetButton(false);
		SetButtonStart(false);
		if(isShowingStory)
		{
			HideStory();
		}
		scene.GoToScene(scene.newGameScene);
	}
}
