/*
 * Applies the chosen controller mode to the VR and camera setup, once at Start and again each time
 * RefreshSettings is called, so it must be called again after GameOption.ControllerMode changes.
 * Each mode sets the Unity VR and viewer flags, the field of view and head tracking, and switches
 * the touch drag look, gyroscope rotation, VR camera and touch screen on or off. Singletons are
 * looked up at call time and skipped when absent, while viewer and mainCamera must be assigned.
 */
using UnityEngine;

public class CardboardOptionController : TalteBex.CacheBehaviour
{
    /// <summary>
    /// Zero offset, given to the position listener on every refresh whatever the mode.
    /// </summary>
    private static Vector3 OFFSET_PHONE = new Vector3(0, 0, 0);
    private static Vector3 OFFSET_VR = new Vector3(0, 0, -0.08f);

    public GvrViewer viewer;
    public GvrHead head;
    public Camera mainCamera;
    public TransformPositionListener posListener;
    public ControllerLook controllerLook;

    void Awake()
    {
        TalteBex.Singleton<CardboardOptionController>.Instance = this;
    }

    void Start()
    {
        RefreshSettings();
    }

    public void RefreshSettings()
    {
        if (posListener != null)
        {
            posListener.offset = OFFSET_PHONE;
        }
        // Phone: no VR rendering; head tracking, the VR camera and the gyroscope drive the view,
        // and touch dragging is off.
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Phone)
        {
            // The three non-VR modes share these display settings: no Unity VR, no viewer stereo
            // and a 60 degree field of view.
            UnityEngine.VR.VRSettings.enabled = false;
            viewer.VRModeEnabled = false;
            mainCamera.fieldOfView = 60;
            if (GvrViewer.Controller != null)
            {
                GvrViewer.Controller.Head.enabled = true;
            }
            if (TalteBex.Singleton<VRCamera>.Instance != null)
            {
                TalteBex.Singleton<VRCamera>.Instance.Enable();
            }
            if (TalteBex.Singleton<VRTouchScreen>.Instance != null)
            {
                TalteBex.Singleton<VRTouchScreen>.Instance.Disable();
            }
            if (controllerLook != null)
            {
                controllerLook.IsActive = false;
            }
            if (TalteBex.Singleton<ControllerGyroscope>.Instance != null)
            {
                TalteBex.Singleton<ControllerGyroscope>.Instance.IsActive = true;
            }
        }
        else if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneScreen)
        {
            // PhoneScreen: head tracking, the VR camera and the gyroscope are off, and the touch
            // screen and ControllerLook are on, so touch dragging alone sets the view.
            UnityEngine.VR.VRSettings.enabled = false;
            viewer.VRModeEnabled = false;
            mainCamera.fieldOfView = 60;
            if (GvrViewer.Controller != null)
            {
                GvrViewer.Controller.Head.enabled = false;
            }
            if (TalteBex.Singleton<VRCamera>.Instance != null)
            {
                TalteBex.Singleton<VRCamera>.Instance.Disable();
            }
            if (TalteBex.Singleton<VRTouchScreen>.Instance != null)
            {
                TalteBex.Singleton<VRTouchScreen>.Instance.Enable();
            }
            // Drops any rotation the camera kept from the previous mode.
            mainCamera.transform.localRotation = Quaternion.identity;
            if (controllerLook != null)
            {
                controllerLook.IsActive = true;
            }
            if (TalteBex.Singleton<ControllerGyroscope>.Instance != null)
            {
                TalteBex.Singleton<ControllerGyroscope>.Instance.IsActive = false;
            }
        }
        else if(GameOption.ControllerMode == GameOption.GameControllerMode.PhoneController)
        {
            // PhoneController: like Phone, except that the gyroscope is also off.
            UnityEngine.VR.VRSettings.enabled = false;
            viewer.VRModeEnabled = false;
            mainCamera.fieldOfView = 60;
            if (GvrViewer.Controller != null)
            {
                GvrViewer.Controller.Head.enabled = true;
            }
            if (TalteBex.Singleton<VRCamera>.Instance != null)
            {
                TalteBex.Singleton<VRCamera>.Instance.Enable();
            }
            if (TalteBex.Singleton<VRTouchScreen>.Instance != null)
            {
                TalteBex.Singleton<VRTouchScreen>.Instance.Disable();
            }
            if (controllerLook != null)
            {
                controllerLook.IsActive = false;
            }
            if (TalteBex.Singleton<ControllerGyroscope>.Instance != null)
            {
                TalteBex.Singleton<ControllerGyroscope>.Instance.IsActive = false;
            }
        }
        else
        {
            // Any other mode is full VR: Unity VR and the viewer's stereo mode are on, with head
            // tracking and the VR camera.
            UnityEngine.VR.VRSettings.enabled = true;
            viewer.VRModeEnabled = true;
            // The 90 degree field of view is applied only if the viewer still reports VR mode off
            // after being told to turn it on; otherwise the field of view is left as it was.
            if(!viewer.VRModeEnabled)
            {
                mainCamera.fieldOfView = 90;
            }
            if (GvrViewer.Controller != null)
            {
                GvrViewer.Controller.Head.enabled = true;
            }
            if (TalteBex.Singleton<VRCamera>.Instance != null)
            {
                TalteBex.Singleton<VRCamera>.Instance.Enable();
            }
            if (TalteBex.Singleton<VRTouchScreen>.Instance != null)
            {
                TalteBex.Singleton<VRTouchScreen>.Instance.Disable();
            }
            if (controllerLook != null)
            {
                controllerLook.IsActive = false;
            }
            if (TalteBex.Singleton<ControllerGyroscope>.Instance != null)
            {
                TalteBex.Singleton<ControllerGyroscope>.Instance.IsActive = false;
            }
        }
    }
}
