using UnityEngine;
using UnityEngine.SceneManagement;
using TalteBex;
using System.Collections;

/// <summary>
/// Fades in the game-over screen and returns to the main menu once its UI has hidden.
/// </summary>
public class GameSceneGameOver : CacheBehaviour
{
    public GameInterfaceGameOver UIGameOver;

	void Awake()
    {
        Singleton<GameSceneGameOver>.Instance = this;
    }

    IEnumerator Start ()
    {
        Singleton<VRCamera>.Instance.fading.FadeIn(0f);
        yield return null;
        Singleton<VRCamera>.Instance.fading.FadeOut(1.0f, null, true);
        UIGameOver.Show();
    }

    public void GoToMainMenuScene()
    {
        UIGameOver.Hide(delegate
        {
            // Build index 2 is the main menu, the same index used by the initialize and gameplay
            // scenes.
            StartCoroutine(AsyncLoadScene(2));
        });
    }

    IEnumerator AsyncLoadScene(int _sceneID)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(_sceneID);
        yield return async;
    }
}
