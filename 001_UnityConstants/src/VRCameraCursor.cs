/*
 * Places and animates the gaze cursor that VRCamera drives. SetPosition puts it at a raycast hit
 * or at distance in front of rootCamera, scaling it by that depth so it keeps a steady apparent
 * size. Update cross-fades between a dot and a circle with radial fill by scaling them from one
 * shared lerp value. Awake records the base scale and rotation that every SetPosition call
 * multiplies or restores.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRCameraCursor : TalteBex.CacheBehaviour
{
    /// <summary>
    /// Seconds for a full dot-to-circle swap: lerp moves by unscaledDeltaTime / swapSpeed, so 2.0
    /// takes 2 s to go from 0 to 1.
    /// </summary>
    public float swapSpeed = 2.0f;
    public float distance = 5.0f;
    public bool normal = false;

    [SerializeField]
    Transform           rootCursor = null;
    [SerializeField]
    Transform           rootCamera = null;
    [SerializeField]
    RectTransform       dot = null;
    [SerializeField]
    RectTransform       circle = null;
    [SerializeField]
    RectTransform       radial = null;
    [SerializeField]
    Image               radialImage = null;

    /// <summary>
    /// At 1 only the dot shows at full size, at 0 only the circle and radial; SwitchDot and
    /// SwitchCircle just pick the direction lerp moves.
    /// </summary>
    float       lerp;
    bool        showCircle = false;
    Vector3     rootScale;
    Quaternion  rootRotation;
    
    Ray         ray;
    RaycastHit  hit;

    public void Show()
    {
        rootCursor.gameObject.SetActive(true);
    }

    public void Hide()
    {
        rootCursor.gameObject.SetActive(false);
    }

    public void SwitchDot()
    {
        showCircle = false;
    }

    public void SwitchCircle()
    {
        showCircle = true;
    }

    public void SetRadial(float percent)
    {
        radialImage.fillAmount = Clamp01(percent);
    }

    void Awake()
    {
        rootScale = rootCursor.localScale;
        rootRotation = rootCursor.localRotation;
    }

    void Update()
    {
        UpdateCursorState();
    }

    public void UpdateCursorState()
    {
        if (showCircle == false)
        {
            lerp = Clamp01(lerp + Time.unscaledDeltaTime * (1.0f / swapSpeed));
        }
        else
        {
            lerp = Clamp01(lerp - Time.unscaledDeltaTime * (1.0f / swapSpeed));
        }

        dot.localScale      = Vector3.one * (lerp);
        circle.localScale   = Vector3.one * (1.0f - lerp);
        radial.localScale   = Vector3.one * (1.0f - lerp);
    }

    public void SetPosition()
    {
        rootCursor.position = rootCamera.position + (rootCamera.forward * (distance));
        // Scale grows with depth: at distance 5 the cursor is five times its authored scale,
        // matching the hit case below.
        rootCursor.localScale = rootScale * distance;
        rootCursor.localRotation = rootRotation;
    }

    public void SetPosition(RaycastHit hit)
    {
        rootCursor.position = hit.point;
        rootCursor.localScale = rootScale * (hit.distance);
        if (normal == true)
        {
            // Turns the cursor's forward axis onto the surface normal, so it lies against the hit
            // surface.
            rootCursor.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
        }
        else
        {
            rootCursor.localRotation = rootRotation;
        }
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
