namespace TalteBex
{
    /// <summary>
    /// Two values kept together.
    /// </summary>
    public class Pair<T1, T2>
    {
        public T1 a;
        public T2 b;

        public Pair(T1 _a, T2 _b)
        {
            a = _a;
            b = _b;
        }
    }
}
