// Stand-in for Unity's coroutines (UnityEngine): Coroutine, WaitForSeconds and AsyncOperation, resumed by the engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal bool additive;
    }

    /// <summary>
    /// A running routine. It resumes once a frame, after Update, when what it last yielded is
    /// over: null waits one frame, WaitForSeconds waits scaled time, a Coroutine or a nested
    /// IEnumerator waits for that routine to end, an AsyncOperation waits until it is done.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitingFor;
        int yieldFrame;
        float resumeTime;
        Coroutine parent;
        internal bool finished;

        Coroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            owner = _owner;
            routine = _routine;
        }

        internal static Coroutine Start(MonoBehaviour _owner, IEnumerator _routine)
        {
            var co = new Coroutine(_owner, _routine);
            running.Add(co);
            co.Step();
            return co;
        }

        void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finish();
                return;
            }
            waitingFor = routine.Current;
            yieldFrame = Time.frameCount;
            if (waitingFor is WaitForSeconds wait)
                resumeTime = Time.time + wait.seconds;
            else if (waitingFor is IEnumerator nested)
            {
                Coroutine child = Start(owner, nested);
                waitingFor = child;
            }
            if (waitingFor is Coroutine co)
            {
                if (co.finished)
                    Step();
                else
                    co.parent = this;
            }
        }

        void Finish()
        {
            finished = true;
            running.Remove(this);
            if (parent != null && !parent.finished)
                parent.Step();
        }

        internal void Stop()
        {
            finished = true;
            running.Remove(this);
        }

        bool Ready()
        {
            if (waitingFor is WaitForSeconds)
                return Time.frameCount > yieldFrame && Time.time >= resumeTime;
            if (waitingFor is Coroutine)
                return false;
            if (waitingFor is AsyncOperation op)
                return op.done;
            return Time.frameCount > yieldFrame;
        }

        /// <summary>
        /// Resumes every routine whose wait is over; routines started during this pass wait for
        /// the next frame.
        /// </summary>
        internal static void ResumeAll()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.finished && co.Ready())
                    co.Step();
            }
        }

        internal static void StopRoutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == (object)_owner && co.routine == _routine)
                    co.Stop();
            }
        }

        internal static void StopEverything()
        {
            running.Clear();
        }

        internal static void StopAll(MonoBehaviour _owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == (object)_owner)
                    co.Stop();
            }
        }
    }
}
