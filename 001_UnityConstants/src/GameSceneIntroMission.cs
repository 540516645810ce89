/*
 * Controls the mission-select scene. Start loads the save data, hands it to the mission-select UI,
 * starts the BGM and fades the view, showing the UI from the fade's callback. GoToGameplayScene
 * fades out the music and chains three steps through callbacks: hide the UI, fade the view, then
 * load the chosen scene asynchronously.
 */
using UnityEngine;
using TalteBex;
using System.Collections;
using UnityEngine.SceneManagement;

public class GameSceneIntroMission : CacheBehaviour
{
    public AudioClip audioBGM;

    void Awake()
    {
        Singleton<GameSceneIntroMission>.Instance = this;
    }
	
	IEnumerator Start ()
    {
        Singleton<VRCamera>.Instance.fading.FadeIn(0f);
        yield return null;
        var stat = GameplayStatManager.LoadData();
        // The UI receives the save data before it is shown.
        Singleton<GameInterfaceMissionSelect>.Instance.CheckPlayerSaveData(stat);
        yield return null;
        Singleton<VRCamera>.Instance.fading.FadeOut(1.0f, delegate
        {
            Singleton<GameInterfaceMissionSelect>.Instance.Show();
        }, true);
        Singleton<AudioManager>.Instance.PlayNewBGM(audioBGM);
    }

    public void GoToGameplayScene(string _sceneName)
    {
        Singleton<AudioManager>.Instance.FadeOutCurrentBGM(1.0f);
        // The fade starts only from Hide's callback, and the load only from the fade's callback.
        Singleton<GameInterfaceMissionSelect>.Instance.Hide(delegate
        {
            Singleton<VRCamera>.Instance.fading.FadeIn(1.0f, delegate
            {
                StartCoroutine(AsyncLoadScene(_sceneName));
            });
        });
    }

    IEnumerator AsyncLoadScene(string _sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(_sceneName);
        yield return async;
    }
}
