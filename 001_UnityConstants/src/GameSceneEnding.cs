/*
 * Plays the game's closing sequence. Start clears the saved continue stage and fades the view,
 * then StartEndingScene runs the rest as one coroutine. BeginExplode and BeginFall run side by
 * side, so the plane drops while explosions go off around it. Once the explosions finish, the fall
 * is stopped, the plane is hidden and Time.timeScale drops to 0.1. BeginMovePlayer then carries
 * the player along a waypoint path while BeginShowCredits fades twelve credit groups in and out.
 * When the credits coroutine ends, the scale returns to 1, the music fades and endScene is loaded
 * through GoToScene.
 */
using UnityEngine;
using TalteBex;
using System.Collections;
using DG.Tweening;
using Sequence = DG.Tweening.Sequence;

public class GameSceneEnding : CacheBehaviour
{
	public  BulletTrailManager      trail;
    public  GameObject              plane;
    public  Transform               planeTransform;
    public  GaussianMovement        planeMovement;
    /// <summary>
    /// BeginExplode alternates between index 1 and index 0, starting with 1, so at least two
    /// sources are needed.
    /// </summary>
    public  AudioSource[]           explosionSound;
    public  Transform               playerTransform;
    public  WaypointPath            playerPath;
    public  AudioClip               BGM;
    public  AudioClip               largeExplode;
    /// <summary>
    /// BeginShowCredits uses indices 0 through 11, so twelve groups are needed.
    /// </summary>
    public  CanvasGroup[]           groupCredits;
    public  string                  endScene = "GameOver";
    
    /// <summary>
    /// Seconds of scaled time that BeginExplode spends on its run of explosions before the final
    /// particle.
    /// </summary>
    const float DEAD_DELAY = 5f;
    /// <summary>
    /// Path units per scaled second for BeginMovePlayer.
    /// </summary>
    const float SPEED = 10f;
    
    Coroutine coroutine;

    void Awake()
    {
        Singleton<GameSceneEnding>.Instance = this;
    }

    IEnumerator Start ()
    {
        Singleton<VRCamera>.Instance.fading.FadeIn(0f);
        yield return null;
        // clear save data
        var save = GameplayStatManager.LoadData();
        // Only continueStage is cleared; the rest of the loaded save is written back as it was
        // loaded.
        save.continueStage = string.Empty;
        GameplayStatManager.SaveData(save);
        yield return null;
        Singleton<VRCamera>.Instance.fading.FadeOut(1.0f, null, true);
        coroutine = StartCoroutine(StartEndingScene());
    }
	
	IEnumerator StartEndingScene()
	{
        // Both coroutines start now, but only the explosion run is awaited. The fall keeps going
        // until it is stopped below, or until the plane reaches y = 0 on its own.
        Coroutine explode = StartCoroutine(BeginExplode());
        Coroutine fall = StartCoroutine(BeginFall());
        yield return explode;
        Singleton<AudioManager>.Instance.Play(largeExplode, playerTransform.position, GameAudioCategory.Explosion);
        yield return new WaitForSeconds(0.2f);
        // From here WaitForSeconds and Time.deltaTime run at a tenth of real time, so the player's
        // path and the credit waits stretch tenfold. For example, the 6.8 scaled seconds of credit
        // waits take about 68 real seconds.
        Time.timeScale = 0.1f;
        StopCoroutine(fall);
        plane.SetActive(false);
        yield return null;
        Singleton<AudioManager>.Instance.PlayNewBGM(BGM);
        Coroutine playerMove = StartCoroutine(BeginMovePlayer());
        Coroutine credits = StartCoroutine(BeginShowCredits());
        // The player movement is not awaited; only the credits coroutine decides when the ending
        // moves on.
        yield return credits;
        Singleton<VRCamera>.Instance.fading.FadeIn(5.0f);
        // The time scale is still 0.1 here, so this half second of scaled time lasts about five
        // real seconds before the scale is restored.
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 1f;
        Singleton<AudioManager>.Instance.FadeOutCurrentBGM(5f);
        yield return new WaitForSeconds(5.0f);
        GoToScene(endScene);
    }

    /// <summary>
    /// The async load starts only from the callback handed to the one-second FadeIn.
    /// </summary>
    public void GoToScene(string _stageName)
    {
        Singleton<VRCamera>.Instance.fading.FadeIn(1.0f, delegate 
        {
            StartCoroutine(AsyncLoadScene(_stageName));
        });
    }

    IEnumerator AsyncLoadScene(string _sceneName)
    {
        AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_sceneName);
        // Yielding the AsyncOperation holds this coroutine until the load completes.
        yield return async;
    }

    IEnumerator BeginExplode()
    {
        // Each loop step subtracts its own wait, and the last wait uses whatever is left, so the
        // waits add up to exactly DEAD_DELAY. The loop exits once 0.2 or less remains. For
        // example, if 0.15 is left, the final wait is 0.15 seconds.
        float deadDelay = DEAD_DELAY;
        bool soundSwitch = false;
        // Puts the plane at a fixed start point before the first explosion.
        planeMovement.SetPosition(new Vector3(0f, 12.0f, 516f));
        while (deadDelay > 0.2f)
        {
            float rand = UnityEngine.Random.Range(0.1f, 0.2f);
            deadDelay -= rand;
            trail.ExplosionMissile(planeTransform.position + UnityEngine.Random.insideUnitSphere * 5f);
            explosionSound[soundSwitch ? 0 : 1].Play();
            soundSwitch = !soundSwitch;
            yield return new WaitForSeconds(rand);
        }
        trail.ExplosionMissile(planeTransform.position + UnityEngine.Random.insideUnitSphere * 5f);
        explosionSound[soundSwitch ? 0 : 1].Play();
        soundSwitch = !soundSwitch;
        yield return new WaitForSeconds(deadDelay);
        // Custom particle index 2 plays at the plane's position once the full DEAD_DELAY has
        // passed.
        trail.CustomParticle(2, planeTransform.position);
    }

    IEnumerator BeginFall()
    {
        // Each frame, the velocities fall by 2.2 (z) and 1.5 (y) per second of scaled time, and
        // the whole velocity is added to the position. At 60 fps, the first frame moves the plane
        // about 0.037 back and 0.025 down.
        float veloplaneZ = 0f;
        float veloplaneY = 0f;
        // The loop ends by itself once the plane is at or below y = 0; StartEndingScene may stop
        // it first.
        while (planeTransform.position.y > 0.0f)
        {
            // falling
            veloplaneZ -= Time.deltaTime * 2.2f;
            veloplaneY -= Time.deltaTime * 1.5f;
            Vector3 newpos = planeTransform.position;
            newpos.z += veloplaneZ;
            newpos.y += veloplaneY;
            planeMovement.SetPosition(newpos);
            yield return null;
        }
    }

    IEnumerator BeginMovePlayer()
    {
        float distance = 0f;
        // Movement stops 2 units short of the path's end. With SPEED 10 and a time scale of 0.1,
        // the player covers about 1 unit per real second.
        while (distance < playerPath.Length - 2f)
        {
            distance += Time.deltaTime * SPEED;
            Vector3 pos = playerPath.GetRoutePosition(distance);
            playerTransform.position = pos;
            yield return null;
        }
    }

    IEnumerator BeginShowCredits()
    {
        // Each group gets its own sequence: a 1-second fade-in at 0, then a 1-second fade-out
        // starting 5 seconds later (9 for groups 6 and 11). The waits between groups stagger their
        // starts.
        yield return new WaitForSeconds(0.8f);
        Sequence seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[0].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[0].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.5f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[1].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[1].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.5f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[2].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[2].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.5f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[3].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[3].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.6f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[4].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[4].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.5f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[5].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[5].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.3f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[6].alpha = x;
        }, 0f, 1f, 1f));
        // Group 6 stays fully visible for 9 seconds instead of 5.
        seq.Insert(9.0f, DOTween.To(delegate (float x)
        {
            groupCredits[6].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.5f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[7].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[7].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.5f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[8].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[8].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.5f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[9].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[9].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.4f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[10].alpha = x;
        }, 0f, 1f, 1f));
        seq.Insert(5.0f, DOTween.To(delegate (float x)
        {
            groupCredits[10].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        yield return new WaitForSeconds(0.4f);
        seq = DOTween.Sequence();
        seq.Insert(0.0f, DOTween.To(delegate (float x)
        {
            groupCredits[11].alpha = x;
        }, 0f, 1f, 1f));
        // Group 11 also holds for 9 seconds, so its fade-out is scheduled after this coroutine has
        // returned.
        seq.Insert(9.0f, DOTween.To(delegate (float x)
        {
            groupCredits[11].alpha = x;
        }, 1f, 0f, 1f));
        seq.Play();
        // With this final wait, the coroutine ends 6.8 scaled seconds after it began: 0.8 before
        // the first group plus the waits between groups.
        yield return new WaitForSeconds(0.8f);
    }
}
