/*
 * Loads, saves and resets the settings held in GameOption. It stores them as one JSON string in
 * PlayerPrefs, with enums written by name and booleans as JSON booleans. LoadProfile falls back
 * per field when a key is missing, and to the full default set when the string is absent or
 * anything fails while reading it. Listen starts a coroutine that waits for the next key press and
 * hands that key to a caller-supplied setter, for rebinding controls.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using LitJson;

public class GameOptionManager : TalteBex.CacheBehaviour
{
    private const string PLAYERPERFS_KEY = "GameOption";
    /// <summary>
    /// Handle of the running key listener, kept so that a new Listen call can stop the old one.
    /// </summary>
    private Coroutine coroutineKeyListen;

    public void LoadDefaultProfile()
    {
        // Sets every field to the same values GameOption starts with.
        GameOption.ControllerMode = GameOption.GameControllerMode.PhoneScreen;
        GameOption.KeyMono = KeyCode.Mouse0;
        GameOption.KeyInteract = KeyCode.JoystickButton0;
        GameOption.KeyShoot = KeyCode.JoystickButton1;
        GameOption.KeyDuck = KeyCode.JoystickButton2;
        GameOption.KeyReload = KeyCode.JoystickButton3;
        GameOption.BGM = true;
        GameOption.SFX = true;
    }

    public void LoadProfile()
    {
        if (PlayerPrefs.HasKey(PLAYERPERFS_KEY))
        {
            // Any exception while reading, such as malformed JSON, an unknown enum name or a value
            // of the wrong JSON type, ends in the catch below and resets every field to its
            // default, including fields already read before the failure.
            try
            {
                JsonData data = JsonMapper.ToObject(PlayerPrefs.GetString(PLAYERPERFS_KEY));
                if (data != null)
                {
                    // Each field is read on its own: a missing key gives that field its default
                    // while the others keep their stored values, so a profile lacking some keys
                    // still loads.
                    if (data.Keys.Contains("ControllerMode"))
                        GameOption.ControllerMode = ParseEnum<GameOption.GameControllerMode>((string)data["ControllerMode"]);
                    else
                        GameOption.ControllerMode = GameOption.GameControllerMode.PhoneScreen;
                    if (data.Keys.Contains("KeyMono"))
                        GameOption.KeyMono = ParseEnum<KeyCode>((string)data["KeyMono"]);
                    else
                        GameOption.KeyMono = KeyCode.Mouse0;
                    if (data.Keys.Contains("KeyInteract"))
                        GameOption.KeyInteract = ParseEnum<KeyCode>((string)data["KeyInteract"]);
                    else
                        GameOption.KeyInteract = KeyCode.JoystickButton0;
                    if (data.Keys.Contains("KeyShoot"))
                        GameOption.KeyShoot = ParseEnum<KeyCode>((string)data["KeyShoot"]);
                    else
                        GameOption.KeyShoot = KeyCode.JoystickButton1;
                    if (data.Keys.Contains("KeyDuck"))
                        GameOption.KeyDuck = ParseEnum<KeyCode>((string)data["KeyDuck"]);
                    else
                        GameOption.KeyDuck = KeyCode.JoystickButton2;
                    if (data.Keys.Contains("KeyReload"))
                        GameOption.KeyReload = ParseEnum<KeyCode>((string)data["KeyReload"]);
                    else
                        GameOption.KeyReload = KeyCode.JoystickButton3;
                    if(data.Keys.Contains("BGM"))
                        GameOption.BGM = (bool)data["BGM"];
                    else
                        GameOption.BGM = true;
                    if (data.Keys.Contains("SFX"))
                        GameOption.SFX = (bool)data["SFX"];
                    else
                        GameOption.SFX = true;
                }
                else
                {
                    LoadDefaultProfile();
                }
            }
            catch
            {
                LoadDefaultProfile();
            }
        }
        else
        {
            LoadDefaultProfile();
        }
    }

    /// <summary>
    /// Writes all eight fields, each enum as its name (KeyShoot as "JoystickButton1", for example);
    /// key order does not matter because LoadProfile looks each one up by name.
    /// </summary>
    public void SaveProfile()
    {
        JsonData jsonData = new JsonData();
        jsonData["ControllerMode"] = new JsonData(GameOption.ControllerMode.ToString());
        jsonData["KeyMono"] = new JsonData(GameOption.KeyMono.ToString());
        jsonData["KeyInteract"] = new JsonData(GameOption.KeyInteract.ToString());
        jsonData["KeyShoot"] = new JsonData(GameOption.KeyShoot.ToString());
        jsonData["KeyReload"] = new JsonData(GameOption.KeyReload.ToString());
        jsonData["KeyDuck"] = new JsonData(GameOption.KeyDuck.ToString());
        jsonData["BGM"] = new JsonData(GameOption.BGM);
        jsonData["SFX"] = new JsonData(GameOption.SFX);

        PlayerPrefs.SetString(PLAYERPERFS_KEY, jsonData.ToJson());
    }

    public void Listen(Action<KeyCode> _setter)
    {
        // Only one listener runs at a time; the older setter is dropped without being called.
        if (coroutineKeyListen != null)
            StopCoroutine(coroutineKeyListen);
        coroutineKeyListen = StartCoroutine(ListeningKey(_setter));
    }

    private IEnumerator ListeningKey(Action<KeyCode> _setter)
    {
        // Waiting one frame skips the frame in which Listen was called, so the press that started
        // the listening is not captured as the new key.
        yield return null;
        while(true)
        {
            if(Input.anyKeyDown)
            {
                KeyCode pressed = KeyCode.None;
                // Every KeyCode is checked; if several go down in the same frame, the one latest
                // in enum order wins, and KeyCode.None is passed if anyKeyDown fired but no key
                // code matched.
                foreach (KeyCode kcode in Enum.GetValues(typeof(KeyCode)))
                {
                    if (Input.GetKeyDown(kcode))
                        pressed = kcode;
                }
                // The setter is called once, and then the coroutine ends.
                _setter(pressed);
                yield break;
            }
            yield return null;
        }
    }

    public T ParseEnum<T>(string value)
    {
        // Case-insensitive name lookup; an unknown name throws, which LoadProfile catches.
        return (T)Enum.Parse(typeof(T), value, true);
    }
}
