/*
 * Exercises the TalteBex utilities: timed Sequence actions, CacheBehaviour.Coroutine replacing a
 * running coroutine, and the LoopList and LimitList collections. Play.EmptyScene supplies an
 * engine scene so that frames advance Time.time and coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using TalteBex;
using UnityEngine;
using Xunit;

public class TalteBexTests
{
    [Fact]
    public void SequenceRunsItsActionsAtTheirTimesInOrderThenEnds()
    {
        Play.EmptyScene();
        var log = new List<string>();
        var sequence = new Sequence();
        sequence.Add(0.5f, () => log.Add("b " + Time.time.ToString("0.00")));
        sequence.Add(0.25f, () => log.Add("a " + Time.time.ToString("0.00")));
        sequence.Add(0.5f, () => log.Add("c"));
        sequence.Sort();
        sequence.onSequenceStart = () => log.Add("start");
        sequence.onSequenceEnd = () => log.Add("end " + Time.time.ToString("0.00"));
        sequence.Execute();
        Play.Frames(60);
        // Sort puts 0.25 before 0.5, and the two actions at 0.5 keep the order they were added in.
        // Each action runs on the first frame past its time, so 0.25 is logged as 0.27, and the
        // end runs on the same frame as the last action.
        Assert.Equal(new[] { "start", "a 0.27", "b 0.52", "c", "end 0.52" }, log);

        var empty = new Sequence();
        empty.onSequenceStart = () => log.Add("empty start");
        empty.onSequenceEnd = () => log.Add("empty end");
        empty.Execute();
        // With no actions, start and end both run inside Execute, before any frame is stepped.
        Assert.Equal(new[] { "empty start", "empty end" }, log.GetRange(5, 2));
    }

    class Counter : CacheBehaviour
    {
        public Coroutine handle;
        public int first;
        public int second;

        public IEnumerator Count(bool _first)
        {
            while (true)
            {
                if (_first)
                    first++;
                else
                    second++;
                yield return null;
            }
        }
    }

    [Fact]
    public void CoroutineReplacesTheRunningOne()
    {
        Play.EmptyScene();
        var counter = new GameObject("Counter").AddComponent<Counter>();
        Coroutine started = counter.Coroutine(ref counter.handle, counter.Count(true));
        Play.Frames(3);
        counter.Coroutine(ref counter.handle, counter.Count(false));
        Play.Frames(3);
        Assert.NotSame(started, counter.handle);
        // Each coroutine counts once when it is started and then once per frame: 1 + 3 = 4. The
        // first one stops being counted once it is replaced.
        Assert.Equal(4, counter.first);
        Assert.Equal(4, counter.second);
    }

    [Fact]
    public void LoopListHandsOutInTurnAndLimitListKeepsTheNewest()
    {
        var loop = new LoopList<int> { 1, 2, 3 };
        // The fourth call wraps back to the first item.
        Assert.Equal(new[] { 1, 2, 3, 1 }, new[] { loop.GetNext(), loop.GetNext(), loop.GetNext(), loop.GetNext() });

        var limit = new LimitList<string>(3);
        foreach (string s in new[] { "a", "b", "c", "d" })
            limit.Add(s);
        Assert.Equal(new[] { "b", "c", "d" }, limit);
        // A capacity of 2 built from a three-item list keeps only the newest two items.
        Assert.Equal(new[] { "c", "d" }, new LimitList<string>(2, limit));
    }
}
