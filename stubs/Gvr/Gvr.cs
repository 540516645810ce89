// Stand-in for the Google VR SDK (GvrViewer, GvrHead, StereoController, Gvr.Internal.ControllerState): the head turns its object to the tracked head rotation while enabled; VR mode is a flag.
using UnityEngine;

public sealed class GvrViewer : MonoBehaviour
{
    public bool VRModeEnabled;

    /// <summary>
    /// The stereo controller of the main camera, if there is one.
    /// </summary>
    public static StereoController Controller
    {
        get
        {
            Camera cam = Camera.main;
            return cam == null ? null : cam.GetComponent<StereoController>();
        }
    }
}

public sealed class StereoController : MonoBehaviour
{
    public GvrHead Head
    {
        get { return GetComponentInParent<GvrHead>(); }
    }
}

public sealed class GvrHead : MonoBehaviour
{
    void Update()
    {
        transform.localRotation = UnityEngine.VR.InputTracking.GetLocalRotation(UnityEngine.VR.VRNode.Head);
    }
}

namespace Gvr.Internal
{
    public sealed class ControllerState
    {
    }
}
