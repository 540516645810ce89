/*
 * Types a string into a UI Text one character at a time with a bar after the typed part, then
 * calls onFinish. It waits startDelay, then speed seconds per character, then endDelay before
 * onFinish. Play restarts from empty, and Stop jumps to the full text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextAnimationTypo : TalteBex.CacheBehaviour
{

    public float startDelay, endDelay;

    [SerializeField] private Text text;
    [SerializeField] private bool playOnAwake = true;
    [SerializeField, TextArea] public string valueText;
    public float speed = 0.1f;

    public System.Action onFinish;

    private string cacheText;
    private Coroutine coroutine;

    private void Awake()
    {
        if (playOnAwake)
            Play();
    }

    public void Play(string _text)
    {
        valueText = _text; Play();
    }

    public void Play()
    {
        text.text = string.Empty;
        cacheText = string.Empty;
        // Stopping the earlier run first keeps two coroutines from appending to the same buffer.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(PlayText());
    }

    public void Stop()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        // Shows the whole text at once; onFinish is not called.
        text.text = valueText;
    }

    IEnumerator PlayText()
    {
        yield return new WaitForSeconds(startDelay);
        foreach (var c in valueText)
        {
            cacheText += c;
            // The trailing bar acts as a cursor and is dropped at the end: "Hi" shows "H|", then
            // "Hi|", then "Hi".
            text.text = cacheText + "|";
            yield return new WaitForSeconds(speed);
        }
        text.text = cacheText;
        yield return new WaitForSeconds(endDelay);
        if (onFinish != null)
        {
            onFinish.Invoke();
        }
    }

}
