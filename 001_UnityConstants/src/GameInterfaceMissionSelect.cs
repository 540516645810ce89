/*
 * Runs the mission-select panel, where each entry in uiInfoGroup is one stage card with its lock
 * state, score, rank, play button and glow. CheckPlayerSaveData marks every card locked or
 * unlocked from the save data. Gazing at a card highlights it and fades its details in, while the
 * card highlighted before fades out, so at most one card is active at a time. Choosing a mission
 * clears the highlight and asks the intro-mission scene, reached through its singleton, to load
 * that mission. Awake registers this instance so other code can reach it the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameInterfaceMissionSelect : GameInterface
{
	/// <summary>
	/// This is a struct, so cards are stored by value in the array. Code that changes a card's
	/// isActive or uiSequence must write through uiInfoGroup[i] or a ref, or the change is lost on
	/// a copy.
	/// </summary>
	[System.Serializable]
	public struct GameInterfaceMissionSelectInfoGroup
	{
		public string							stageID;
		public string							requireStageID;
		[SerializeField]	internal GameObject		object3D;
		[SerializeField]	internal GameObject		lockGroup;
		[SerializeField]	internal GameObject		unlockGroup;
		[SerializeField]	internal CanvasGroup	group;
		[SerializeField]	internal Text			textScore;
		[SerializeField]	internal Text			textRank;
		[SerializeField]	internal VRUserInterface buttonPlay;
		[SerializeField]	internal Animator		glowAnimator;
		internal DG.Tweening.Sequence				uiSequence;
		internal bool								isActive;
	}
	[SerializeField]	private GameInterfaceMissionSelectInfoGroup[]	uiInfoGroup;
	[SerializeField]	private GameObject				root;
	[SerializeField]	private CanvasGroup				group;
	[SerializeField]	private AudioSource				uiSound;
	private	DG.Tweening.Sequence						uiSequence;

	private void Awake()
	{
		TalteBex.Singleton<GameInterfaceMissionSelect>.Instance = this;
	}

	public void CheckPlayerSaveData(GameplaySaveData _saveData)
	{
		// The cheater flag unlocks and shows every card but fills score and rank with a dash
		// instead of reading stageScore.
		if (_saveData.isCheater)
		{
			for (int i = 0; i < uiInfoGroup.Length; i++)
			{
				uiInfoGroup[i].lockGroup.SetActive(false);
				uiInfoGroup[i].unlockGroup.SetActive(true);
				uiInfoGroup[i].object3D.SetActive(true);
				uiInfoGroup[i].textScore.text = "-";
				uiInfoGroup[i].textRank.text = "-";
			}
		}
		else
		{
			for (int i = 0; i < uiInfoGroup.Length; i++)
			{
				uiInfoGroup[i].buttonPlay.IsActive = false;
				// A card unlocks when its required stage has a stored score. For example, if B
				// requires A and stageScore holds A, then B is shown: with its own final score and
				// rank if B also has an entry, otherwise with dashes.
				if (_saveData.stageScore.ContainsKey(uiInfoGroup[i].requireStageID))
				{
					if (_saveData.stageScore.ContainsKey(uiInfoGroup[i].stageID))
					{
						uiInfoGroup[i].lockGroup.SetActive(false);
						uiInfoGroup[i].unlockGroup.SetActive(true);
						uiInfoGroup[i].object3D.SetActive(true);
						uiInfoGroup[i].textScore.text = _saveData.stageScore[uiInfoGroup[i].stageID].final.ToString();
						uiInfoGroup[i].textRank.text = GameplayScore.RankToString(_saveData.stageScore[uiInfoGroup[i].stageID].rank);
					}
					else
					{
						uiInfoGroup[i].lockGroup.SetActive(false);
						uiInfoGroup[i].unlockGroup.SetActive(true);
						uiInfoGroup[i].object3D.SetActive(true);
						uiInfoGroup[i].textScore.text = "-";
						uiInfoGroup[i].textRank.text = "-";
					}
				}
				else if (string.IsNullOrEmpty(uiInfoGroup[i].requireStageID))
				{
					if (_saveData.stageScore.ContainsKey(uiInfoGroup[i].stageID))
					{
						uiInfoGroup[i].lockGroup.SetActive(false);
						uiInfoGroup[i].unlockGroup.SetActive(true);
						uiInfoGroup[i].object3D.SetActive(true);
						uiInfoGroup[i].textScore.text = _saveData.stageScore[uiInfoGroup[i].stageID].final.ToString();
						uiInfoGroup[i].textRank.text = GameplayScore.RankToString(_saveData.stageScore[uiInfoGroup[i].stageID].rank);
					}
					else
					{
						uiInfoGroup[i].lockGroup.SetActive(false);
						uiInfoGroup[i].unlockGroup.SetActive(true);
						uiInfoGroup[i].object3D.SetActive(true);
						uiInfoGroup[i].textScore.text = "-";
						uiInfoGroup[i].textRank.text = "-";
					}
				}
				else
				{
					// Every other card stays locked with its 3D object hidden. Its play button was
					// already switched off at the top of the loop, and its score text is left
					// unchanged.
					uiInfoGroup[i].lockGroup.SetActive(true);
					uiInfoGroup[i].unlockGroup.SetActive(false);
					uiInfoGroup[i].object3D.SetActive(false);
				}
			}
		}
	}

	public void Show(System.Action _callback = null)
	{
		root.SetActive(true);
		SetButton(false);
		group.alpha = 0;
		uiSequence = DG.Tweening.DOTween.Sequence();
		uiSequence.Insert(0, DG.Tweening.DOTween.To(delegate(float x) {
			group.alpha = x;
		}, 0, 1, 1));
		// The callback fires at the one-second mark, matching the fade length, so the buttons come
		// back only once the panel is fully visible.
		uiSequence.InsertCallback(1, delegate {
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
		}, 1, 0, 1));
		uiSequence.InsertCallback(1, delegate {
			root.SetActive(false);
			if(_callback != null)
			{
				_callback();
			}
		});
		uiSequence.Play();
	}

	public void OnButtonMissionGazeEnter(int _id)
	{
		// Repeated gaze events on the card that is already active do nothing, so its fade is not
		// restarted.
		if (!uiInfoGroup[_id].isActive)
		{
			// Any other active card is turned off first, which keeps at most one card highlighted
			// with an active play button.
			for (int i = 0; i < uiInfoGroup.Length; i++)
			{
				if (uiInfoGroup[i].isActive)
				{
					uiInfoGroup[i].isActive = false;
					uiInfoGroup[i].glowAnimator.SetBool("Active", false);
					HideGroup(ref uiInfoGroup[i]);
				}
			}
			uiInfoGroup[_id].glowAnimator.SetBool("Active", true);
			uiInfoGroup[_id].isActive = true;
			ShowGroup(ref uiInfoGroup[_id]);
		}
	}

	public void OnButtonMissionSelected(string _mission)
	{
		uiSound.Play();
		SetButton(false);
		for (int i = 0; i < uiInfoGroup.Length; i++)
		{
			if(uiInfoGroup[i].isActive)
			{
				uiInfoGroup[i].isActive = false;
				uiInfoGroup[i].glowAnimator.SetBool("Active", false);
				HideGroup(ref uiInfoGroup[i]);
			}
		}
		TalteBex.Singleton<GameSceneIntroMission>.Instance.GoToGameplayScene(_mission);
	}

	/// <summary>
	/// The card is taken by ref so the new sequence stored in uiSequence lands in the array element
	/// and not in a copy. Any running fade is killed without completing, so a quick gaze change
	/// does not leave two tweens fighting over the same alpha.
	/// </summary>
	private void ShowGroup(ref GameInterfaceMissionSelectInfoGroup _group)
	{
		if (_group.uiSequence != null)
		{
			_group.uiSequence.Kill(false);
		}
		_group.group.alpha = 0;
		_group.buttonPlay.IsActive = true;
		// An anonymous method cannot capture a ref parameter, so the CanvasGroup is copied into a
		// local for the tween setter.
		CanvasGroup canvasGroup = _group.group;
		_group.uiSequence = DG.Tweening.DOTween.Sequence();
		_group.uiSequence.Insert(0, DG.Tweening.DOTween.To(delegate(float x) {
			canvasGroup.alpha = x;
		}, 0, 1, 0.5f));
		_group.uiSequence.Play();
	}

	/// <summary>
	/// Mirror of ShowGroup: it kills the card's current fade, disables its play button at once, and
	/// fades alpha from 1 to 0 over half a second.
	/// </summary>
	private void HideGroup(ref GameInterfaceMissionSelectInfoGroup _group)
	{
		if (_group.uiSequence != null)
		{
			_group.uiSequence.Kill(false);
		}
		_group.group.alpha = 1;
		_group.buttonPlay.IsActive = false;
		CanvasGroup canvasGroup = _group.group;
		_group.uiSequence = DG.Tweening.DOTween.Sequence();
		_group.uiSequence.Insert(0, DG.Tweening.DOTween.To(delegate(float x) {
			canvasGroup.alpha = x;
		}, 1, 0, 0.5f));
		_group.uiSequence.Play();
	}
}
