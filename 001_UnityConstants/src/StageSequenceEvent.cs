/*
 * Runs a chain of Sequence objects and moves on only when no registered entity is left. Each
 * sequence turns this component off when it starts and back on when it ends, so Update checks the
 * list only between sequences. When the list is empty, Update runs NextSequence or, at the end of
 * the chain, calls onEnd and disables itself.
 */
using System;
using System.Collections.Generic;
using TalteBex;

public class StageSequenceEvent : CacheBehaviour
{
    Sequence sequence;
    Action onEnd;
    /// <summary>
    /// Filled through ActiveEntitySequence by the spawn callbacks and emptied through
    /// DeactiveEntitySequence. While it holds any entity, the current sequence stays open.
    /// </summary>
    List<IEntitySequence> listEntitySequence = new List<IEntitySequence>();

    public void StartCheckEntitySequence()
    {
        enabled = true;
    }

    public void StopCheckEntitySequence()
    {
        enabled = false;
    }

    public void StartSequence(Sequence _seq, Action _onEnd)
    {
        onEnd = _onEnd;
        ExecuteSequence(_seq);
    }

    public void ExecuteSequence(Sequence _seq)
    {
        sequence = _seq;
        // The callbacks are set before Execute, so they are in place if Execute raises them.
        sequence.onSequenceStart = StopCheckEntitySequence;
        sequence.onSequenceEnd = StartCheckEntitySequence;
        sequence.Execute();
    }

    public void ResetSequence()
    {
        for (int i = 0; i < listEntitySequence.Count; i--, i++)
            listEntitySequence[i].OnSequenceRestart();
        listEntitySequence.Clear();
        // With sequence cleared, ExecuteNext returns false until another sequence is executed.
        sequence = null;
    }

    private bool ExecuteNext()
    {
        if (sequence != null && sequence.IsContainNextSequence)
        {
            ExecuteSequence(sequence.NextSequence);
            return true;
        }
        return false;
    }

    public void ActiveEntitySequence(IEntitySequence _entity)
    {
        listEntitySequence.Add(_entity);
    }

    public void DeactiveEntitySequence(IEntitySequence _entity)
    {
        listEntitySequence.Remove(_entity);
    }

    void Update()
    {
        UpdateSequence();
    }

    void UpdateSequence()
    {
        // When entities remain, this frame does nothing and the check repeats next Update.
        if (listEntitySequence.Count == 0)
        {
            if (!ExecuteNext())
            {
                if (onEnd != null)
                    onEnd();
                enabled = false;
                return;
            }
        }
    }
}
