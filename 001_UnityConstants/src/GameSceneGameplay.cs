/*
 * Controls a stage scene: it drives the pause, continue and stage-result panels, and binds the
 * Android back button to whichever action fits the panel on screen. Each show method first moves
 * the shared UI root in front of the player and shows its panel. It then clears the back button
 * and rebinds it in the callback handed to Show. Pausing lowers Time.timeScale to a tiny value and
 * keeps the previous scale in currentTimeScale, which HidePause or ExitFromPause restore. Scene
 * changes run from fader or panel callbacks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TalteBex;
using System.Collections;

public class GameSceneGameplay : CacheBehaviour
{
	const float TIMESCALE_PAUSE = 0.0001f;
    /// <summary>
    /// The scale in effect before pausing; it is written only when the game is not already paused.
    /// </summary>
    float currentTimeScale;
    bool isPause;
	/// <summary>
	/// UI root that MoveUI places in front of a given transform.
	/// </summary>
	public Transform root;

    public bool IsPause
    {
        get
        {
            return isPause;
        }
    }

	void Awake()
	{
        Singleton<GameSceneGameplay>.Instance = this;
	}

	IEnumerator Start ()
    {
        Singleton<VRCamera>.Instance.fading.FadeIn(0f);
        // The back-button manager may be absent, so every use of it is guarded by this check.
        if (Singleton<AndroidButtonManager>.Instance)
        {
            Singleton<AndroidButtonManager>.Instance.SetBackButton(ShowPause);
        }
        yield return null;
        Singleton<VRCamera>.Instance.fading.FadeOut(1.0f, null, true);
        RenderSettings.skybox = null;
	}

    public void ShowPause()
    {
        MoveUI(Singleton<GameplayManager>.Instance.player.transform);
        // Without this check, a second ShowPause while paused would save the pause scale, and
        // HidePause would restore it and leave the game nearly frozen.
        if (!isPause)
        {
            currentTimeScale = Time.timeScale;
        }
        Time.timeScale = TIMESCALE_PAUSE;
        isPause = true;
        Singleton<GameInterfacePause>.Instance.Show(delegate 
        {
            if (Singleton<AndroidButtonManager>.Instance)
            {
                Singleton<AndroidButtonManager>.Instance.SetBackButton(HidePause);
            }
        });
        if (Singleton<AndroidButtonManager>.Instance)
        {
            // Cleared right after Show is called; the callback above binds HidePause.
            Singleton<AndroidButtonManager>.Instance.SetBackButton(null);
        }
        // In phone-screen mode, the look rotation is reset and the UI is placed in front of the
        // camera instead of the player.
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneScreen)
        {
            Singleton<ControllerLook>.Instance.ResetRotation();
            MoveUI(Singleton<VRCamera>.Instance.transform);
        }
    }

    public void HidePause()
    {
        isPause = false;
        // Restores the scale that ShowPause saved.
        Time.timeScale = currentTimeScale;
        Singleton<GameInterfacePause>.Instance.Hide(delegate
        {
            if (Singleton<AndroidButtonManager>.Instance)
            {
                Singleton<AndroidButtonManager>.Instance.SetBackButton(ShowPause);
            }
        });
        if (Singleton<AndroidButtonManager>.Instance)
        {
            Singleton<AndroidButtonManager>.Instance.SetBackButton(null);
        }
    }

    public void ExitFromPause()
    {
        isPause = false;
        // The scale is restored before the fade whose callback loads the main menu;
        // LoadSceneMainMenu does not reset it.
        Time.timeScale = currentTimeScale;
        Singleton<GameInterfacePause>.Instance.Hide();
        Singleton<VRCamera>.Instance.fading.FadeIn(1.0f, LoadSceneMainMenu);
        if (Singleton<AndroidButtonManager>.Instance)
        {
            Singleton<AndroidButtonManager>.Instance.SetBackButton(null);
        }
    }

    public void TriggerWarning()
    {
        MoveUI(Singleton<GameplayManager>.Instance.player.transform);
        Singleton<GameInterfaceInGame>.Instance.TriggerWarning();
    }

    public void ShowContinue()
    {
        MoveUI(Singleton<GameplayManager>.Instance.player.transform);
        Singleton<GameInterfaceContinue>.Instance.Show(delegate 
        {
            if (Singleton<AndroidButtonManager>.Instance)
            {
                Singleton<AndroidButtonManager>.Instance.SetBackButton(ExitToMainMenuGame);
            }
        });
        if (Singleton<AndroidButtonManager>.Instance)
        {
            Singleton<AndroidButtonManager>.Instance.SetBackButton(null);
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneScreen)
        {
            Singleton<ControllerLook>.Instance.ResetRotation();
            MoveUI(Singleton<VRCamera>.Instance.transform);
        }
    }

    public void ContinueGame()
    {
        Singleton<GameInterfaceContinue>.Instance.Hide(delegate
        {
            if (Singleton<AndroidButtonManager>.Instance)
            {
                Singleton<AndroidButtonManager>.Instance.SetBackButton(ShowPause);
            }
        });
        // The respawn runs inside the fade callback, then a one-second FadeOut follows.
        Singleton<VRCamera>.Instance.fading.FadeIn(1.0f, delegate 
        {
            Singleton<GameplayManager>.Instance.PlayerRespawn();
            Singleton<VRCamera>.Instance.fading.FadeOut(1.0f);
        });
        if (Singleton<AndroidButtonManager>.Instance)
        {
            Singleton<AndroidButtonManager>.Instance.SetBackButton(null);
        }
    }

    public void ExitToMainMenuGame()
    {
        Singleton<GameInterfaceContinue>.Instance.Hide(null);
        Singleton<VRCamera>.Instance.fading.FadeIn(1.0f, LoadSceneMainMenu);
        if (Singleton<AndroidButtonManager>.Instance)
        {
            Singleton<AndroidButtonManager>.Instance.SetBackButton(null);
        }
    }

    public void ShowResultStage(GameplayScore _score)
    {
        MoveUI(Singleton<GameplayManager>.Instance.player.transform);
        // The result panel's next button and the back button bound after Show both lead to
        // NextStage.
        Singleton<GameInterfaceResultStage>.Instance.nextButton = NextStage;
        Singleton<GameInterfaceResultStage>.Instance.Set(_score);
        Singleton<GameInterfaceResultStage>.Instance.Show(delegate
        {
            if (Singleton<AndroidButtonManager>.Instance)
            {
                Singleton<AndroidButtonManager>.Instance.SetBackButton(NextStage);
            }
        });
        if (Singleton<AndroidButtonManager>.Instance)
        {
            Singleton<AndroidButtonManager>.Instance.SetBackButton(null);
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneScreen)
        {
            Singleton<ControllerLook>.Instance.ResetRotation();
            MoveUI(Singleton<VRCamera>.Instance.transform);
        }
    }

    public void NextStage()
    {
        // Hide and FadeIn start together; the scene load runs from Hide's callback, not from the
        // fade.
        Singleton<GameInterfaceResultStage>.Instance.Hide(LoadSceneNextGame);
        Singleton<VRCamera>.Instance.fading.FadeIn(1.0f);
        if (Singleton<AndroidButtonManager>.Instance)
        {
            Singleton<AndroidButtonManager>.Instance.SetBackButton(null);
        }
    }

    public void LoadSceneMainMenu()
    {
        SceneManager.LoadScene(UnityConstants.Scenes.MainMenu);
    }

    public void LoadSceneNextGame()
    {
        // The next scene name comes from the GameplayInitializer singleton.
        SceneManager.LoadScene(Singleton<GameplayInitializer>.Instance.nextSceneName);
    }
    
    public void MoveUI(Transform _target)
    {
        root.position = _target.position;
        // Flattening y makes the root turn only around the vertical axis. For example, a forward
        // of (0, 0.6, 0.8) becomes (0, 0, 0.8).
        Vector3 fwd = _target.forward;
        fwd.y = 0f;
        root.forward = fwd;
    }
    
    void OnApplicationPause(bool _isPause)
    {
        // Only the app-pausing event is handled; when the app resumes, the pause menu stays open.
        if (_isPause)
        {
            if (!isPause)
            {
                ShowPause();
            }
        }
    }
}
