/*
 * Controls the game-over scene. Start fades the view and shows the game-over UI. GoToMainMenuScene
 * hides that UI and, from its callback, asynchronously loads the main menu by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TalteBex;
using System.Collections;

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
            StartCoroutine(AsyncLoadScene(UnityConstants.Scenes.MainMenu));
        });
    }

    IEnumerator AsyncLoadScene(int _sceneID)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(_sceneID);
        yield return async;
    }
}
