/*
 * Holds the game's global settings as static fields: controller mode, key bindings, BGM and SFX
 * switches, and fixed colors for positive and negative text and UI. GameOptionManager fills the
 * mutable fields from a saved profile, and other code reads them wherever the settings apply.
 * GetButtonString turns a key binding into a label for display.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public static class GameOption
{
    /// <summary>
    /// These initial values match GameOptionManager.LoadDefaultProfile and the per-field fallbacks
    /// in LoadProfile, so changing a default here means changing it there too.
    /// </summary>
    public static GameControllerMode ControllerMode = GameControllerMode.PhoneScreen;
    public static KeyCode KeyMono = KeyCode.Mouse0;
    public static KeyCode KeyInteract = KeyCode.JoystickButton0;
    public static KeyCode KeyShoot = KeyCode.JoystickButton1;
    public static KeyCode KeyDuck = KeyCode.JoystickButton2;
    public static KeyCode KeyReload = KeyCode.JoystickButton3;

    /// <summary>
    /// Saved and loaded as JSON booleans, and set to true when missing from a profile.
    /// </summary>
    public static bool BGM = true;
    public static bool SFX = true;

    /// <summary>
    /// Colors are RGBA with components from 0 to 1; the positive and negative variants are picked
    /// by sign, as on the result screen, where values below zero use ColorNegativeUIText.
    /// </summary>
    public static readonly Color ColorPositiveText      = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public static readonly Color ColorPositiveShadow    = new Color(0.25f, 0.75f, 1.0f, 0.5f);
    public static readonly Color ColorNegativeText      = new Color(1.0f, 0.0f, 0.0f, 1.0f);
    public static readonly Color ColorNegativeShadow    = new Color(0.0f, 0.0f, 0.0f, 0.5f);

    public static readonly Color ColorPositiveUIText      = new Color(0.875f, 1.0f, 1.0f, 1.0f);
    public static readonly Color ColorPositiveUIShadow    = new Color(0.0f, 0.25f, 0.25f, 1.0f);
    public static readonly Color ColorNegativeUIText      = new Color(1.0f, 0.5f, 0.5f, 1.0f);
    public static readonly Color ColorNegativeUIShadow    = new Color(0.5f, 0.0f, 0.0f, 1.0f);

    public static readonly Color ColorPositiveUIObject          = new Color(0.0f, 0.875f, 1.0f, 1.0f);
    public static readonly Color ColorPositiveUIObjectShadow    = new Color(0.25f, 0.5f, 1.0f, 0.25f);
    public static readonly Color ColorNegativeUIObject          = new Color(1.0f, 0.0f, 0.0f, 1.0f);
    public static readonly Color ColorNegativeUIObjectShadow    = new Color(1.0f, 0.0f, 0.0f, 0.25f);

    /// <summary>
    /// Deselected differs from selected only in alpha: 0.25 instead of 1.
    /// </summary>
    public static readonly Color ColorSelectedUI        = new Color(1, 1, 1, 1);
    public static readonly Color ColorDeselectedUI      = new Color(1, 1, 1, 0.25f);

    /// <summary>
    /// Mouse buttons 0 to 2 and joystick buttons 0 to 19 get fixed labels; any other key falls back
    /// to its enum name, so KeyCode.Space yields "Space".
    /// </summary>
    public static string GetButtonString(KeyCode _key)
    {
        switch(_key)
        {
            case KeyCode.Mouse0:
                return "Left Mouse";
            case KeyCode.Mouse1:
                return "Right Mouse";
            case KeyCode.Mouse2:
                return "Middle Mouse";
            case KeyCode.JoystickButton0:
                return "Button 0";
            case KeyCode.JoystickButton1:
                return "Button 1";
            case KeyCode.JoystickButton2:
                return "Button 2";
            case KeyCode.JoystickButton3:
                return "Button 3";
            case KeyCode.JoystickButton4:
                return "Button 4";
            case KeyCode.JoystickButton5:
                return "Button 5";
            case KeyCode.JoystickButton6:
                return "Button 6";
            case KeyCode.JoystickButton7:
                return "Button 7";
            case KeyCode.JoystickButton8:
                return "Button 8";
            case KeyCode.JoystickButton9:
                return "Button 9";
            case KeyCode.JoystickButton10:
                return "Button 10";
            case KeyCode.JoystickButton11:
                return "Button 11";
            case KeyCode.JoystickButton12:
                return "Button 12";
            case KeyCode.JoystickButton13:
                return "Button 13";
            case KeyCode.JoystickButton14:
                return "Button 14";
            case KeyCode.JoystickButton15:
                return "Button 15";
            case KeyCode.JoystickButton16:
                return "Button 16";
            case KeyCode.JoystickButton17:
                return "Button 17";
            case KeyCode.JoystickButton18:
                return "Button 18";
            case KeyCode.JoystickButton19:
                return "Button 19";
            default:
                return _key.ToString();
        }
    }
    /// <summary>
    /// GameOptionManager stores the mode by member name and parses it back case-insensitively, so
    /// renaming a member makes saved profiles that use the old name fail to parse and fall back to
    /// every default.
    /// </summary>
    public enum GameControllerMode { Cardboard, GearVR, Joystick, Phone, PhoneScreen, PhoneController }
}
