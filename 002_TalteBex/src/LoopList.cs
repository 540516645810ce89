using System.Collections.Generic;

namespace TalteBex
{
    /// <summary>
    /// A list that hands out its elements in turn from index 0 and starts again after the last.
    /// </summary>
    public class LoopList<T> : List<T>
    {
        int index;

        public T GetNext()
        {
            if (index >= Count)
                index = 0;
            return this[index++];
        }
    }
}
