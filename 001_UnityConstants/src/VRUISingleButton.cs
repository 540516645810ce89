/*
 * Lets callers switch its VRUserInterface on or off, which also toggles that interface's collider.
 */
using UnityEngine;

public class VRUISingleButton : TalteBex.CacheBehaviour
{
    [SerializeField]
    VRUserInterface ui;

    public void SetEnable(bool enable)
    {
        ui.IsActive = enable;
    }
}
