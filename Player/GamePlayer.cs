using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game's frames and carries out the user's commands: wait, press, hold, look, touch,
/// show and quit.
/// </summary>
public class GamePlayer
{
    readonly TextWriter output;

    public GamePlayer(TextWriter _output)
    {
        output = _output;
    }

    /// <summary>
    /// Registers the scenes and loads Initialize, build index 1, as the device does.
    /// </summary>
    public void Start()
    {
        Engine.Reset();
        Engine.sceneLoaded += _name => output.WriteLine("Loaded scene " + _name);
        GameScenes.Register();
        SceneManager.LoadScene(UnityConstants.Scenes.Initialize);
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one command line; false when the Player should quit.
    /// </summary>
    public bool Run(string _line)
    {
        string[] words = _line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "wait":
                Wait(Seconds(argument));
                break;
            case "press":
                Key(argument, 0f);
                break;
            case "hold":
                string[] parts = argument.Split(' ');
                Key(parts[0], parts.Length > 1 ? Seconds(parts[1]) : 0f);
                break;
            case "look":
                Look(argument);
                break;
            case "touch":
                Touch(argument);
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("Unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static float Seconds(string _text)
    {
        return float.Parse(_text, CultureInfo.InvariantCulture);
    }

    void Wait(float _seconds)
    {
        int frames = Mathf.RoundToInt(_seconds / UnityEngine.Time.FrameLength);
        for (int i = 0; i < frames; i++)
            Engine.Frame();
    }

    void Key(string _name, float _seconds)
    {
        KeyCode key;
        if (!Enum.TryParse(_name, out key))
        {
            output.WriteLine("Unknown key: " + _name);
            return;
        }
        Engine.SetKey(key, true);
        Engine.Frame();
        Wait(_seconds);
        Engine.SetKey(key, false);
        Engine.Frame();
    }

    /// <summary>
    /// The nearest active object of that name to the main camera, or null.
    /// </summary>
    static GameObject Find(string _name)
    {
        Camera cam = Camera.main;
        Vector3 from = cam == null ? Vector3.zero : cam.transform.position;
        GameObject best = null;
        foreach (GameObject go in Engine.ActiveObjects())
        {
            if (go.name == _name && (best == null || Vector3.Distance(from, go.transform.position) < Vector3.Distance(from, best.transform.position)))
                best = go;
        }
        return best;
    }

    /// <summary>
    /// Turns the tracked head so the main camera faces the object, then runs a frame.
    /// </summary>
    void Look(string _name)
    {
        GameObject target = Find(_name);
        Camera cam = Camera.main;
        if (target == null || cam == null)
        {
            output.WriteLine("Nothing to look at named " + _name);
            return;
        }
        GvrHead head = cam.GetComponentInParent<GvrHead>();
        Quaternion world = Quaternion.LookRotation(target.transform.position - cam.transform.position);
        Quaternion parent = head == null || head.transform.parent == null ? Quaternion.identity : head.transform.parent.rotation;
        Engine.SetHeadRotation(Quaternion.Inverse(parent) * world);
        Engine.Frame();
    }

    /// <summary>
    /// A one-finger tap where the object is on the screen: down for one frame, then up. A control
    /// on the screen itself gets its pointer down and up as well.
    /// </summary>
    void Touch(string _name)
    {
        GameObject target = Find(_name);
        if (target == null)
        {
            output.WriteLine("Nothing to touch named " + _name);
            return;
        }
        var screen = target.transform as RectTransform;
        Vector2 position = screen != null && target.GetComponent<Collider>() == null ? screen.anchoredPosition : (Vector2)Camera.main.WorldToScreenPoint(target.transform.position);
        var data = new PointerEventData { position = position };
        Engine.SetTouch(position);
        IPointerDownHandler down = target.GetComponent<IPointerDownHandler>();
        if (down != null)
            down.OnPointerDown(data);
        Engine.Frame();
        Engine.SetTouch(null);
        IPointerUpHandler up = target.GetComponent<IPointerUpHandler>();
        if (up != null)
            up.OnPointerUp(data);
        Engine.Frame();
    }

    /// <summary>
    /// False when a canvas group above the object has faded it out.
    /// </summary>
    static bool Visible(Transform _transform)
    {
        for (Transform t = _transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha < 0.01f)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Prints the loaded scenes, the text of every active UI Text and every object that can be
    /// aimed at, with its distance from the main camera.
    /// </summary>
    void Show()
    {
        output.WriteLine("Scenes: " + string.Join(", ", Engine.LoadedScenes()));
        Camera cam = Camera.main;
        foreach (GameObject go in Engine.ActiveObjects())
        {
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0 && Visible(go.transform))
                output.WriteLine("Text " + go.name + ": " + text.text.Replace("\n", " / "));
        }
        foreach (GameObject go in Engine.ActiveObjects())
        {
            Collider collider = go.GetComponent<Collider>();
            if (collider != null && collider.enabled)
            {
                float distance = cam == null ? 0f : Vector3.Distance(cam.transform.position, go.transform.position);
                output.WriteLine("Aim " + go.name + " " + distance.ToString("0.0", CultureInfo.InvariantCulture) + "m");
            }
        }
    }
}
