/*
 * Keeps an on-screen text log. Awake registers the component as the shared Singleton<LogText>
 * instance and creates the list. Each Log call echoes the text to the Unity console, stores it,
 * and redraws the label.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogText : TalteBex.CacheBehaviour
{
    [SerializeField]
    UnityEngine.UI.Text textRender;
    List<string> str;
    int index;

    void Awake()
    {
        TalteBex.Singleton<LogText>.Instance = this;
        str = new List<string>();
    }

    System.Collections.IEnumerator Start()
    {
        yield return null;
    }

    public void Log(string _text)
    {
        Debug.Log(_text);
        str.Add(_text);
        UpdateText();
    }

    void UpdateText()
    {
        string text = string.Empty;
        // The label text is rebuilt from every stored entry on each call, one entry per line.
        foreach (var s in str)
        {
            text += s + "\n";
        }
        textRender.text = text;
    }
}
