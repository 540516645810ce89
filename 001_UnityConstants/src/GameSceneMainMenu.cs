/*
 * Controls the main menu scene. Start applies the inspector render scale, loads the save data and
 * waits for the option controller. It then applies the saved profile and audio settings, fades the
 * view and shows the menu from the fade's callback. ShowConfiguration and HideConfiguration swap
 * the menu and configuration panels; each panel opens only from the other's hide callback.
 * GoToScene fades the music, hides the menu, fades the view and then loads a scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using TalteBex;

public class GameSceneMainMenu : CacheBehaviour
{
    public GameOptionManager optionManager;
    public GameInterfaceMainMenu UIMainMenu;
    public GameInterfaceConfiguration UIConfig;
    public AudioClip audioBGM;
    public string introMissionScene = "IntroMission";
    public string newGameScene = "Stage01Scene";
    public string creditsScene = "Credits";
    [HideInInspector]
    public GameplaySaveData saveData;
    [Header("Cheat Zone")]
    public bool cheatStageSelection;
    public float renderscale = 1f;

    void Awake()
    {
        Singleton<GameSceneMainMenu>.Instance = this;
        // Gives the menu UI a reference back to this scene controller.
        UIMainMenu.scene = this;
    }

    IEnumerator Start()
    {
        UnityEngine.VR.VRSettings.renderScale = renderscale;
        yield return null;
        saveData = GameplayStatManager.LoadData();
        // Waits for the scene's CardboardOptionController, then loads the saved profile and
        // applies it; the audio options below rely on the loaded profile.
        while (Singleton<CardboardOptionController>.Instance == null)
        {
            yield return null;
        }
        optionManager.LoadProfile();
        Singleton<CardboardOptionController>.Instance.RefreshSettings();
        // This runs after LoadProfile, so the audio picks up the loaded settings before the BGM
        // starts.
        Singleton<AudioManager>.Instance.UpdateOption();
        Singleton<AudioManager>.Instance.PlayNewBGM(audioBGM);
        Singleton<VRCamera>.Instance.fading.FadeOut(1.0f, delegate 
        {
            UIMainMenu.Show();
        }, true);
        Singleton<SceneAreaManager>.Instance.SetSceneArea(0, 0);
    }

    public void ShowConfiguration()
    {
        UIMainMenu.Hide(delegate
        {
            UIConfig.Show();
        });
    }

    public void HideConfiguration()
    {
        UIConfig.Hide(delegate
        {
            UIMainMenu.Show();
        });
    }

    public void GoToScene(string _stageName)
    {
        Singleton<AudioManager>.Instance.FadeOutCurrentBGM(1.0f);
        UIMainMenu.Hide(delegate
        {
            Singleton<VRCamera>.Instance.fading.FadeIn(1.0f, delegate 
            {
                StartCoroutine(AsyncLoadScene(_stageName));
            });
        });
    }

    IEnumerator AsyncLoadScene(string _sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(_sceneName);
        yield return async;
    }
}
