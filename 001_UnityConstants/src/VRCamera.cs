/*
 * Drives gaze interaction from this object's position and forward direction. Each frame Ray()
 * casts against layermaskUI to track which VRUserInterface is under the gaze. It fires OnOver and
 * OnExit when that target changes, OnTap on key release, and OnHold or OnGaze once their timers
 * pass the target's thresholds. Cursor() then casts against layermaskObject to place the cursor.
 * Both casts write the shared ray and hit fields, so the UI result must be used before Cursor()
 * overwrites it; hold and gaze share isInvoke, so whichever fires first blocks the other until the
 * target changes or a hold is released.
 */
using UnityEngine;

public class VRCamera : TalteBex.CacheBehaviour
{
    public LayerMask layermaskObject;
    public LayerMask layermaskUI;
    public float length = 100.0f;

    public VRCameraCursor cursor;
    public VRCameraFading fading;

    float holdLength;
    float holdPercent;
    float gazeLength;
    float gazePercent;

    bool isHit;
    bool isInteract;
    bool isInvoke;

    Ray ray;
    RaycastHit hit;
    Transform currentHit;
    VRUserInterface currentInteractive;

    /// <summary>
    /// True while the UI-layer object under the gaze carries a VRUserInterface; false on a miss or
    /// on a UI-layer object without one.
    /// </summary>
    public bool IsInteract 
    { 
        get { return isInteract; } 
    }

    void Awake()
    {
        TalteBex.Singleton<VRCamera>.Instance = this;
    }

    /// <summary>
    /// Clears the tracked target without invoking its OnExit, so the first UI hit after enabling
    /// counts as a fresh enter and fires OnOver.
    /// </summary>
    public void Enable()
    {
        enabled = true;
        currentHit = null;
        currentInteractive = null;
        cursor.SwitchDot();
    }

    public void Disable()
    {
        enabled = false;
        currentHit = null;
        currentInteractive = null;
        cursor.SwitchDot();
    }

    void Update()
    {
        // Order matters: Ray() reads hit right after its own cast, and Cursor() then overwrites
        // hit with the object-layer result.
        Ray();
        Cursor();
    }

    void Cursor()
    {
        ray = new Ray(transform.position, transform.forward);
        isHit = Physics.Raycast(ray, out hit, length, layermaskObject);

        if (isHit == true)
        {
            cursor.SetPosition(hit);
        }
        else
        {
            cursor.SetPosition();
        }
    }

    void Ray()
    {
        ray = new Ray(transform.position, transform.forward);
        isHit = Physics.Raycast(ray, out hit, length, layermaskUI);

        if (isHit == true)
        {
            // The same transform as last frame means an ongoing hover; otherwise the else branch
            // leaves the old target and enters the new one.
            if (currentHit == hit.transform)
            {
                if (currentInteractive == null)
                {
                    return;
                }

                cursor.SwitchCircle();

                if (currentInteractive.hold == true)
                {
                    if (Input.GetKey(GameOption.KeyMono) == true || Input.GetKey(GameOption.KeyInteract) == true)
                    {
                        holdLength += Time.unscaledDeltaTime;
                        // Progress for the radial fill: with holdLength 0.4 and 0.2 s held, 0.2 /
                        // 0.4 gives 0.5; OnHold fires only once the held time strictly exceeds
                        // 0.4.
                        holdPercent = Clamp01(holdLength / currentInteractive.holdLength);

                        cursor.SetRadial(holdPercent);

                        if (isInvoke == false)
                        {
                            if (holdLength > currentInteractive.holdLength)
                            {
                                isInvoke = true;
                                currentInteractive.OnHold.Invoke();
                            }
                        }
                    }
                    else
                    {
                        // Only a release after holding clears it, so a gaze that fired stays fired.
                        if (holdLength > 0.0f)
                            isInvoke = false;
                        holdLength = 0.0f;
                        cursor.SetRadial(0.0f);
                    }
                }
                else
                {
                    // Targets without hold tap on key release rather than on press.
                    if (Input.GetKeyUp(GameOption.KeyMono) == true || Input.GetKeyUp(GameOption.KeyInteract) == true)
                    {
                        currentInteractive.OnTap.Invoke();
                    }
                }

                // An event listener invoked above can call Disable(), which nulls
                // currentInteractive, so it is checked again before the gaze step.
                if (currentInteractive == null)
                {
                    return;
                }

                if (currentInteractive.gaze == true)
                {
                    gazeLength += Time.unscaledDeltaTime;
                    gazePercent = Clamp01(gazeLength / currentInteractive.gazeLength);

                    // When both hold and gaze are set, this overrides the hold progress drawn
                    // earlier in the same frame.
                    cursor.SetRadial(gazePercent);
                    
                    if (isInvoke == false)
                    {
                        if (gazeLength > currentInteractive.gazeLength)
                        {
                            isInvoke = true;
                            currentInteractive.OnGaze.Invoke();
                        }
                    }
                }
                
            }
            else
            {
                // On Exit -> Previous Object
                if (currentInteractive != null)
                {
                    currentInteractive.OnExit.Invoke();
                }

                // Assign as a new object
                currentHit = hit.transform;
                // UI-layer objects without a VRUserInterface give null here; they leave the cursor
                // as a dot and fire no events.
                currentInteractive = currentHit.GetComponent<VRUserInterface>();

                // On Enter -> Current Object
                if (currentInteractive != null)
                {
                    isInteract = true;
                    currentInteractive.OnOver.Invoke();
                }
                else
                {
                    isInteract = false;
                    cursor.SwitchDot();
                }

                // Reset value
                holdLength = 0.0f;
                gazeLength = 0.0f;
                isInvoke = false;

                // Reset cursor
                cursor.SetRadial(0.0f);
            }
        }
        else
        {
            // Nothing on the UI layer within length: leave the old target and reset every timer,
            // so re-entering starts from zero.
            cursor.SwitchDot();

            // On Exit -> Previous Object
            if (currentInteractive != null)
            {
                currentInteractive.OnExit.Invoke();
            }

            // Assign as null
            isInteract = false;
            currentHit = null;
            currentInteractive = null;

            // Reset value
            holdLength = 0.0f;
            gazeLength = 0.0f;
            isInvoke = false;

            // Reset cursor
            cursor.SetRadial(0.0f);
        }
    }

    /// <summary>
    /// Limits f to the range 0 to 1, e.g. 1.3 becomes 1 and -0.2 becomes 0.
    /// </summary>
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
