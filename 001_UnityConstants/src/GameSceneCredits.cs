/*
 * Runs the credits scene. On start it sets the VR render scale, applies an instant camera fade,
 * loads the saved settings, starts the scene's music, runs the opposite fade over one second and
 * selects scene area 0, 0. ExitToMainMenu plays a tap sound and leaves for the main menu scene
 * through GoToScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.VR;
using UnityEngine.SceneManagement;

public class GameSceneCredits : TalteBex.CacheBehaviour
{
    public GameOptionManager optionManager;
    public AudioClip audioBGM;

    public AudioSource uiTap;

    public float renderscale = 1.0f;
    public string sceneMainMenu = "MainMenu";

    private void Awake()
    {
        TalteBex.Singleton<GameSceneCredits>.Instance = this;
    }

    private IEnumerator Start()
    {
        VRSettings.renderScale = renderscale;
        TalteBex.Singleton<VRCamera>.Instance.fading.FadeIn(0.0f, null, false);
        // One frame passes before the profile is loaded and the audio is started.
        yield return null;

        // Loading the profile before AudioManager.UpdateOption means that call runs after
        // GameOption holds the saved BGM and SFX values.
        optionManager.LoadProfile();

        TalteBex.Singleton<AudioManager>.Instance.UpdateOption();
        TalteBex.Singleton<AudioManager>.Instance.PlayNewBGM(audioBGM, 0.0f, true);

        TalteBex.Singleton<VRCamera>.Instance.fading.FadeOut(1.0f, () => { }, true);

        TalteBex.Singleton<SceneAreaManager>.Instance.SetSceneArea(0, 0);
    }

    public void ExitToMainMenu()
    {
        uiTap.Play();
        GoToScene(sceneMainMenu);
    }

    public void GoToScene(string _stageName)
    {
        // Music and camera fade together over 1 s; the scene load starts only in the camera fade's
        // completion callback.
        TalteBex.Singleton<AudioManager>.Instance.FadeOutCurrentBGM(1.0f);
        TalteBex.Singleton<VRCamera>.Instance.fading.FadeIn(1.0f, () =>
        {
            StartCoroutine(AsyncLoadScene(_stageName));
        }, false);
    }

    private IEnumerator AsyncLoadScene(string _sceneName)
    {
        // LoadSceneAsync without a mode replaces the current scene; the coroutine ends when
        // loading finishes.
        var async = SceneManager.LoadSceneAsync(_sceneName);
        yield return async;
    }
}
