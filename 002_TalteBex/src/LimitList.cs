using System.Collections;
using System.Collections.Generic;

namespace TalteBex
{
    /// <summary>
    /// Keeps only the newest capacity entries; enumerates them from the oldest to the newest.
    /// </summary>
    public class LimitList<T> : IEnumerable<T>
    {
        readonly Queue<T> items = new Queue<T>();
        readonly int capacity;

        public LimitList(int _capacity)
        {
            capacity = _capacity;
        }

        /// <summary>
        /// Starts with the newest entries of _previous that fit in _capacity.
        /// </summary>
        public LimitList(int _capacity, LimitList<T> _previous) : this(_capacity)
        {
            foreach (T item in _previous)
                Add(item);
        }

        public void Add(T _item)
        {
            items.Enqueue(_item);
            while (items.Count > capacity)
                items.Dequeue();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
