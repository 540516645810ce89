/*
 * Drives the player from on-screen phone buttons. Awake registers the singleton and uses the
 * game's controller mode to show the aim group, the controller-screen group, or neither. Each down
 * and up handler sets a press flag and calls the player, the pause screen or the camera look.
 * Shooting fires once on press, then again every frame while the button is held.
 */
using UnityEngine;
using TalteBex;

public class PhoneController : CacheBehaviour
{
    [SerializeField]
    private PlayerController player;
    [SerializeField]
    private GameObject groupControllerAim;
    [SerializeField]
    private GameObject groupControllerScreen;
    private bool buttonShoot;
    private bool buttonDuck;
    private bool buttonReload;
    private bool buttonPause;

    public void Awake()
    {
        Singleton<PhoneController>.Instance = this;
        Initialize();
    }

    public void Initialize()
    {
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Phone)
            SetControl(ControllerType.AimScreen);
        else if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneScreen)
            SetControl(ControllerType.ControllerScreen);
        else
            SetControl(ControllerType.None);
    }

    /// <summary>
    /// Disabling the component stops only Update, so a held shoot button stops repeating. The
    /// button handlers can still be called.
    /// </summary>
    public void SetControl(ControllerType _type)
    {
        switch (_type)
        {
            case ControllerType.AimScreen:
                groupControllerAim.SetActive(true);
                groupControllerScreen.SetActive(false);
                enabled = true;
                break;
            case ControllerType.ControllerScreen:
                groupControllerAim.SetActive(false);
                groupControllerScreen.SetActive(true);
                enabled = true;
                break;
            default:
                groupControllerAim.SetActive(false);
                groupControllerScreen.SetActive(false);
                enabled = false;
                break;
        }
    }

    /// <summary>
    /// Fires once immediately instead of waiting for the next Update. The current weapon stays
    /// marked as firing until release.
    /// </summary>
    public void OnButtonShootDown()
    {
        buttonShoot = true;
        UpdateButtonShoot();
        player.playerWeapon.currentWeapon.IsFireAction = true;
    }

    public void OnButtonShootUp()
    {
        buttonShoot = false;
        player.playerWeapon.currentWeapon.IsFireAction = false;
    }

    public void OnButtonDuckDown()
    {
        buttonDuck = true;
        player.Duck();
    }

    public void OnButtonDuckUp()
    {
        buttonDuck = false;
        player.Stand();
    }

    public void OnButtonReloadDown()
    {
        buttonReload = true;
        player.Reload();
    }

    public void OnButtonReloadUp()
    {
        buttonReload = false;
    }

    public void OnButtonPauseDown()
    {
        buttonPause = true;
        // Opens the pause screen only when the game is not already paused, so repeated presses do
        // nothing.
        if (!Singleton<GameSceneGameplay>.Instance.IsPause)
            Singleton<GameSceneGameplay>.Instance.ShowPause();
    }

    public void OnButtonPauseUp()
    {
        buttonPause = false;
    }

    public void OnButtonControlCameraDown()
    {
        Singleton<ControllerLook>.Instance.TouchActive();
    }

    public void OnButtonControlCameraUp()
    {
        Singleton<ControllerLook>.Instance.TouchDeactive();
    }

    void Update()
    {
        if (buttonShoot)
            UpdateButtonShoot();
    }

    void UpdateButtonShoot()
    {
        // Ducking blocks shots, but the weapon's fire flag stays set while the button is held.
        if (!player.isDucking)
            player.Shoot();
    }

    public enum ControllerType {
        None, AimScreen, ControllerScreen,
    }
}
