/*
 * Drives a crosshair and hit marker. Each frame the four crosshair parts are pushed out from the
 * centre by Shake. Hit plays a marker that grows to 4 times size on an exponential ease while
 * fading out over 0.4 seconds of unscaled time; a new hit restarts it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class VRGameplayAim : TalteBex.CacheBehaviour
{

    private const float HIT_MARK_SEC = 0.4f;
    private const float HIT_MARK_SIZE = 4;

    [SerializeField] private RectTransform targetTop;
    [SerializeField] private RectTransform targetLeft;
    [SerializeField] private RectTransform targetBottom;
    [SerializeField] private RectTransform targetRight;

    [SerializeField] private RectTransform hitMark;
    [SerializeField] private CanvasGroup hitMarkGroup;

    private Coroutine hitCoroutine;

    /// <summary>
    /// Distance of each crosshair part from the centre, applied in Update; 0 puts all four at the
    /// centre.
    /// </summary>
    private float shake;

    private readonly Vector3 vector3top = new Vector3(0, 1, 0);
    private readonly Vector3 vector3left = new Vector3(-1, 0, 0);
    private readonly Vector3 vector3bottom = new Vector3(0, -1, 0);
    private readonly Vector3 vector3right = new Vector3(1, 0, 0);
    private readonly Vector3 vectorOne = new Vector3(1, 1, 1);

    void Awake()
    {
        TalteBex.Singleton<VRGameplayAim>.Instance = this;
    }

    public float Shake
    {
        get
        {
            return shake;
        }
        set
        {
            shake = value;
        }
    }

    public void Hit()
    {
        // Cancels a marker still playing, so each hit starts again from scale 0.
        if (hitCoroutine != null)
        {
            StopCoroutine(hitCoroutine);
        }
        hitCoroutine = StartCoroutine(ShowHit());
    }

    IEnumerator ShowHit()
    {
        float lerp = 0;
        while (lerp < 1)
        {
            // Unscaled time keeps the 0.4 second length whatever the time scale.
            lerp += Time.unscaledDeltaTime / HIT_MARK_SEC;
            // At lerp 0.5 the ease gives 1 - 2^-5 = 0.969, so the scale is 3.875 while alpha is
            // 0.5.
            hitMark.localScale = vectorOne * EaseOutExpo(lerp) * HIT_MARK_SIZE;
            hitMarkGroup.alpha = 1 - lerp;
            yield return null;
        }
        // The last lerp can pass 1, so the final scale and alpha are set exactly.
        hitMark.localScale = vectorOne * HIT_MARK_SIZE;
        hitMarkGroup.alpha = 0;
    }

    void Update()
    {
        targetTop.localPosition = vector3top * shake;
        targetLeft.localPosition = vector3left * shake;
        targetBottom.localPosition = vector3bottom * shake;
        targetRight.localPosition = vector3right * shake;
    }

    private float EaseOutExpo(float t)
    {
        // The check makes the curve end at exactly 1, since the formula alone gives 1 - 2^-10 at t
        // = 1.
        return (t == 1f) ? 1f : -Mathf.Pow(2f, -10f * t) + 1f;
    }

}
