/*
 * Controls the story intro scene. Start plays the BGM and sets the story teller's onFinish to
 * GoToStage, so the end of the story loads sceneFirstStage. GoToScene fades out the music and,
 * from the fader's callback, loads the scene asynchronously.
 */
using UnityEngine;
using TalteBex;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameSceneIntroStory : CacheBehaviour
{
    public GameInterfaceStoryTeller StoryTeller;
    public string sceneFirstStage = "Stage01Scene";
    public AudioClip audioBGM;

    void Awake()
    {
        Singleton<GameSceneIntroStory>.Instance = this;
    }
	
	IEnumerator Start ()
    {
        Singleton<VRCamera>.Instance.fading.FadeOut(1.0f, null, true);
        yield return null;
        Singleton<AudioManager>.Instance.PlayNewBGM(audioBGM);
        // This must be assigned before ResetAndShow starts the story, so the finish has a target.
        StoryTeller.onFinish = GoToStage;
        StoryTeller.ResetAndShow();
    }

    public void GoToStage()
    {
        GoToScene(sceneFirstStage);
    }

    public void GoToScene(string _stageName)
    {
        Singleton<AudioManager>.Instance.FadeOutCurrentBGM(1.0f);
        Singleton<VRCamera>.Instance.fading.FadeIn(1.0f, delegate 
        {
            StartCoroutine(AsyncLoadScene(_stageName));
        });
    }

    IEnumerator AsyncLoadScene(string _sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(_sceneName);
        yield return async;
    }
}
