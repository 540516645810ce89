using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalteBex
{
    /// <summary>
    /// A timeline of actions, each at a time in seconds from the start of the run. Execute calls
    /// onSequenceStart, then each action when its time has passed in scaled time, then
    /// onSequenceEnd right after the last one. Only one timeline runs at a time: a new Execute
    /// replaces the running one.
    /// </summary>
    public class Sequence
    {
        struct Entry
        {
            public float time;
            public Action action;
        }

        /// <summary>
        /// Runs the timelines on an object of the active scene, so they end with that scene.
        /// </summary>
        class Runner : CacheBehaviour
        {
            public static Runner host;
            public Coroutine running;
        }

        List<Entry> entries = new List<Entry>();

        public Action onSequenceStart;
        public Action onSequenceEnd;

        public Sequence NextSequence { get; set; }

        public bool IsContainNextSequence
        {
            get { return NextSequence != null; }
        }

        /// <summary>
        /// Every caller passes false for _flag; it changes nothing.
        /// </summary>
        public void Add(float _time, Action _action, bool _flag = false)
        {
            entries.Add(new Entry { time = _time, action = _action });
        }

        /// <summary>
        /// Orders the actions by time; actions at the same time keep the order they were added in.
        /// </summary>
        public void Sort()
        {
            entries = entries.OrderBy(e => e.time).ToList();
        }

        public void Execute()
        {
            if (Runner.host == null)
                Runner.host = new GameObject("Sequence").AddComponent<Runner>();
            Runner.host.Coroutine(ref Runner.host.running, Run());
        }

        IEnumerator Run()
        {
            if (onSequenceStart != null)
                onSequenceStart();
            float elapsed = 0f;
            foreach (Entry e in entries.ToArray())
            {
                while (elapsed < e.time)
                {
                    yield return null;
                    elapsed += Time.deltaTime;
                }
                e.action();
            }
            if (onSequenceEnd != null)
                onSequenceEnd();
        }
    }
}
