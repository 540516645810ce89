/*
 * After each frame's updates, copies the tracked centre-eye rotation onto the assigned transform,
 * but only while active.
 */
using UnityEngine;

public class ControllerGyroscope : MonoBehaviour
{

    [SerializeField] bool isActive = false;

    [SerializeField] Transform thistransform;

    public bool IsActive
    {
        get
        {
            return isActive;
        }
        set
        {
            // The flag also enables or disables the component, so LateUpdate stops running while
            // inactive.
            isActive = value;
            enabled = isActive;
        }
    }

    void Awake()
    {
        TalteBex.Singleton<ControllerGyroscope>.Instance = this;
    }

    void Start()
    {

    }

    void LateUpdate()
    {
        if (!isActive)
        {
            return;
        }
        UpdateRotationState();
    }

    void UpdateRotationState()
    {
        thistransform.localRotation = UnityEngine.VR.InputTracking.GetLocalRotation(UnityEngine.VR.VRNode.CenterEye);
    }

    /// <summary>
    /// An editor Reset fills the target with this object's own transform.
    /// </summary>
    void Reset()
    {
        thistransform = GetComponent<Transform>();
    }

}
