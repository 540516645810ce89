// Stand-in for Unity's Input and Touch (UnityEngine): keys and touches as the Player sets them for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Key and touch state as the Player sets it; EndFrame clears the presses and releases of the
    /// frame.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static bool GetKey(KeyCode _key)
        {
            return held.Contains(_key);
        }

        public static bool GetKeyDown(KeyCode _key)
        {
            return down.Contains(_key);
        }

        public static bool GetKeyUp(KeyCode _key)
        {
            return up.Contains(_key);
        }

        public static bool anyKeyDown
        {
            get { return down.Count > 0; }
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static Touch GetTouch(int _index)
        {
            return touchList[_index];
        }

        internal static void SetKey(KeyCode _key, bool _pressed)
        {
            if (_pressed && held.Add(_key))
                down.Add(_key);
            else if (!_pressed && held.Remove(_key))
                up.Add(_key);
        }

        /// <summary>
        /// Any touch becomes one finger-0 touch in phase Began, and a lifted finger just vanishes,
        /// where Unity reports it with phase Ended for one frame.
        /// </summary>
        internal static void SetTouch(Vector2? _position)
        {
            touchList.Clear();
            if (_position.HasValue)
                touchList.Add(new Touch { fingerId = 0, position = _position.Value, phase = TouchPhase.Began });
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                touchList[i] = t;
            }
        }

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            touchList.Clear();
        }
    }
}
