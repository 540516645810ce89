/*
 * Turns screen touches into taps. When the first touch begins, it casts a ray from the main camera
 * through the touch point against layermaskUI and invokes OnTap on the hit object's
 * VRUserInterface.
 */
using UnityEngine;

public class VRTouchScreen : TalteBex.CacheBehaviour
{
    public LayerMask layermaskUI;
    public float length = 100.0f;

    Ray ray;
    RaycastHit hit;
    bool isHit;
    Transform currentHit;
    VRUserInterface currentInteractive;

    void Awake()
    {
        TalteBex.Singleton<VRTouchScreen>.Instance = this;
    }

    public void Enable()
    {
        enabled = true;
        currentHit = null;
        currentInteractive = null;
    }

    public void Disable()
    {
        enabled = false;
        currentHit = null;
        currentInteractive = null;
    }

    void Update ()
    {
        if (Input.touchCount > 0)
        {
            // Only touch index 0 in its Began phase counts, so holding or dragging one finger
            // fires one tap.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                isHit = Physics.Raycast(ray, out hit, length, layermaskUI);
                if (isHit == true)
                {
                    currentHit = hit.transform;
                    currentInteractive = currentHit.GetComponent<VRUserInterface>();
                    currentInteractive.OnTap.Invoke();
                }
            }
        }
    }
}
