/*
 * Fades a full-screen Image between fully transparent and fully opaque fadeColor. FadeIn and
 * FadeOut set the direction and callback and enable this component. Update then moves lerp toward
 * 1 (opaque) or 0 (transparent) by unscaledDeltaTime / duration; on reaching the end it disables
 * itself and invokes the callback. The _duration argument only matters when it is zero; the speed
 * always comes from the duration field.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRCameraFading : MonoBehaviour
{
    public Image fade;
    public float duration = 1.0f;

    [SerializeField]
    bool fadeOutOnLoaded;
    [SerializeField]
    Color fadeColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);

    float lerp;
    bool isFadeIn = false;
    System.Action animCallback;

    Color fadeInColor;
    Color fadeOutColor;
    
    void Awake()
    {
        SetColor(fadeColor);
        if (fadeOutOnLoaded == true)
        {
            // Forcing starts from opaque, so the scene appears out of fadeColor over duration
            // seconds; the 5.0 argument only counts as non-zero.
            FadeOut(5.0f, null, true);
        }
    }

    public void FadeIn(float _duration = 1.0f, System.Action _callback = null, bool _force = false)
    {
        isFadeIn = true;
        animCallback = _callback;
        if (_duration == 0.0f)
        {
            lerp = 1.0f;
            UpdateColor();
            // Update invokes the callback on the next frame.
            enabled = true;
            fade.enabled = true;
        }
        else
        {
            enabled = true;
            fade.enabled = true;
        }
        // Restarts from transparent so the fade covers the full range; with zero duration this
        // also undoes the snap above.
        if (_force == true)
        {
            lerp = 0.0f;
            UpdateColor();
        }
    }

    public void FadeOut(float _duration = 1.0f, System.Action callback = null, bool _force = false)
    {
        isFadeIn = false;
        animCallback = callback;
        // Snaps to transparent; on the next frame Update finds lerp at 0, hides the Image and
        // invokes the callback.
        if (_duration == 0.0f)
        {
            lerp = 0.0f;
            UpdateColor();
            enabled = true;
        }
        else
        {
            enabled = true;
            fade.enabled = true;
        }
        if (_force == true)
        {
            lerp = 1.0f;
            UpdateColor();
        }
    }

    /// <summary>
    /// The alpha of c is ignored; the two endpoints share its RGB with alpha 0 and 1.
    /// </summary>
    public void SetColor(Color c)
    {
        fadeColor = c;
        fadeInColor = new Color(c.r, c.g, c.b, 0.0f);
        fadeOutColor = new Color(c.r, c.g, c.b, 1.0f);
    }

    void Update ()
    {
        if (isFadeIn == true)
        {
            // With duration 1 and 0.02 s frames, lerp rises 0.02 per frame and reaches 1 after 50
            // frames; Clamp01 returns exactly 1, so the equality test holds.
            lerp = Clamp01(lerp + Time.unscaledDeltaTime * (1.0f / duration));
            if (lerp == 1.0f)
            {
                this.enabled = false;
                if (animCallback != null)
                {
                    animCallback.Invoke();
                }
            }
        }
        else
        {
            lerp = Clamp01(lerp - Time.unscaledDeltaTime * (1.0f / duration));
            if (lerp == 0.0f)
            {
                // Only fading out hides the Image; after fading in it stays enabled and opaque.
                fade.enabled = false;
                this.enabled = false;
                if (animCallback != null)
                {
                    animCallback.Invoke();
                }
            }
        }
        
        UpdateColor();
    }

    void UpdateColor()
    {
        fade.color = Color.Lerp(fadeInColor, fadeOutColor, lerp);
    }

    float Clamp01(float f)
    {
        if (f > 1.0f)
            return 1.0f;
        else if (f < 0.0f)
            return 0.0f;
        else
            return f;
    }


}
