/*
 * Shows log messages in a UI Text as rich-text lines held in a TalteBex.LimitList sized by
 * logLength. While enabled with isTrackFromConsole set, Unity's Application.logMessageReceived
 * feeds HandleLog, which maps each LogType to a styled entry. The public Log methods can also be
 * called directly. Each of them creates the list on first use, appends its entry, then rebuilds
 * the whole text from the list.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Text;

[RequireComponent(typeof(Text))]
public class VRConsole : TalteBex.CacheBehaviourInstance<VRConsole>
{
    [SerializeField]
    Text consoleText;

    TalteBex.LimitList<string> console;
    [SerializeField]
    bool isTrackFromConsole = true;

    [SerializeField]
    int logLength = 16;

    /// <summary>
    /// The flag is read only when enabling; OnDisable unsubscribes regardless, which does nothing
    /// if HandleLog was never added.
    /// </summary>
    void OnEnable()
    {
        if (isTrackFromConsole)
            Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    public void Log(string _log)
    {
        // The list is created lazily by the first log of any kind, with logLength as its size.
        if (console == null)
        {
            SetLogLength(logLength);
        }
        console.Add(_log);
        UpdateLog();
    }

    public void LogWarning(string _log)
    {
        if (console == null)
        {
            SetLogLength(logLength);
        }
        console.Add(Italic(Color(_log, "#FFFF00")));
        UpdateLog();
    }

    public void LogError(string _log)
    {
        if (console == null)
        {
            SetLogLength(logLength);
        }
        console.Add(Bold(Color(_log, "#FF0000")));
        UpdateLog();
    }

    /// <summary>
    /// Adds two entries: the message in bold red and the stack trace in red.
    /// </summary>
    public void LogException(System.Exception _exception)
    {
        if (console == null)
        {
            SetLogLength(logLength);
        }
        console.Add(Bold(Color(_exception.Message, "#FF0000")));
        console.Add(Color(_exception.StackTrace, "#FF0000"));
        UpdateLog();
    }

    public void LogColor(string _log, Color _color)
    {
        if (console == null)
        {
            SetLogLength(logLength);
        }
        console.Add(Color(_log, _color));
        UpdateLog();
    }

    public void UpdateLog()
    {
        // Rebuilds the text from every stored entry, each followed by a newline; needs a prior log
        // call, since console is only created there.
        StringBuilder lines = new StringBuilder();
        foreach (var l in console)
        {
            lines.Append(l);
            lines.Append("\n");
        }
        consoleText.text = lines.ToString();
    }

    void SetLogLength(int _length)
    {
        // With no list yet, creates one of _length; otherwise builds a new one of _length from the
        // old list. Either way the text stays blank until the next UpdateLog.
        if (console == null)
        {
            console = new TalteBex.LimitList<string>(_length);
        }
        else
        {
            console = new TalteBex.LimitList<string>(_length, console);
        }
        consoleText.text = string.Empty;
    }

    /// <summary>
    /// Uses _hex as given inside the colour tag, e.g. #FFFF00 for warnings and #FF0000 for errors.
    /// </summary>
    string Color(string _message, string _hex)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("<color=");
        builder.Append(_hex);
        builder.Append(">");
        builder.Append(_message);
        builder.Append("</color>");
        return builder.ToString();
    }

    /// <summary>
    /// Turns each channel into two hex digits and drops alpha: (1, 0.5, 0) gives FF, 80 (127.5
    /// rounds to 128) and 00, so the colour is #FF8000.
    /// </summary>
    string Color(string _message, Color _color)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("<color=#");
        builder.Append(Mathf.RoundToInt(Mathf.Clamp01(_color.r) * 255.0f).ToString("X2"));
        builder.Append(Mathf.RoundToInt(Mathf.Clamp01(_color.g) * 255.0f).ToString("X2"));
        builder.Append(Mathf.RoundToInt(Mathf.Clamp01(_color.b) * 255.0f).ToString("X2"));
        builder.Append(">");
        builder.Append(_message);
        builder.Append("</color>");
        return builder.ToString();
    }

    string Bold(string _message)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("<b>");
        builder.Append(_message);
        builder.Append("</b>");
        return builder.ToString();
    }

    string Italic(string _message)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("<i>");
        builder.Append(_message);
        builder.Append("</i>");
        return builder.ToString();
    }

    /// <summary>
    /// Exceptions add two error entries, the message and then the stack trace; every other type
    /// drops the stack trace, and asserts appear in italics.
    /// </summary>
    void HandleLog(string _log, string _stackTrace, LogType _type)
    {
        switch (_type)
        {
            case LogType.Assert:
                Log(Italic(_log));
                break;
            case LogType.Log:
                Log(_log);
                break;
            case LogType.Warning:
                LogWarning(_log);
                break;
            case LogType.Error:
                LogError(_log);
                break;
            case LogType.Exception:
                LogError(_log);
                LogError(_stackTrace);
                break;
            default:
                Log(_log);
                break;
        }
    }
}
