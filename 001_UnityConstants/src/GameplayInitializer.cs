/*
 * Scene-side setup: it applies the configured VR render scale, registers itself as the shared
 * instance, additively loads the CoreGame scene, waits one frame, then passes itself to the
 * gameplay manager, which reads its stage paths, music clips and IDs.
 */
using TalteBex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using System.Collections;

public class GameplayInitializer : CacheBehaviour
{

    [Header("Gameplay Data")]
    public string stageID;
    public string nextSceneName;

    [Header("Prefab Data")]
    public string pathStage;
    public string pathStageEntity;

    [Header("Background Music")]
    public AudioClip BGMGameplay;
    public AudioClip BGMBoss;
    public AudioClip BGMFanfare;

    public float renderscale = 1f;

    void Awake()
    {
        VRSettings.renderScale = renderscale;
        Singleton<GameplayInitializer>.Instance = this;
    }

    IEnumerator Start()
    {
        SceneManager.LoadScene("CoreGame", LoadSceneMode.Additive);
        // The one-frame wait lets the added scene finish loading, so its GameplayManager has
        // registered itself in Awake before it is used below.
        yield return null;
        Singleton<GameplayManager>.Instance.InitializeStage(this);
    }

}
