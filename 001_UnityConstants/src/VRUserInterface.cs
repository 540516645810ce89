/*
 * Holds one gaze target's settings and the UnityEvents that VRCamera and VRTouchScreen invoke;
 * holdLength and gazeLength are the seconds before OnHold or OnGaze fire.
 */
using UnityEngine;
using UnityEngine.Events;

public class VRUserInterface : TalteBex.CacheBehaviour
{
    bool isActive = false;

    public float holdLength = 0.4f;
    public float gazeLength = 1.0f;

    public Collider colliderArea;

    public UnityEvent OnTap;
    public UnityEvent OnOver;
    public UnityEvent OnExit;

    public bool hold = false;
    public UnityEvent OnHold;

    public bool gaze = false;
    public UnityEvent OnGaze;

    public bool IsActive
    {
        get { return isActive; }
        // Also toggles colliderArea, so raycasts stop hitting it while inactive.
        set
        {
            isActive = value;
            colliderArea.enabled = isActive;
        }
    }
}
