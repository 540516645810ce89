namespace TalteBex
{
    /// <summary>
    /// A plain slot for the one object of a type: the last object set is the one returned, and
    /// nothing is created when it is empty.
    /// </summary>
    public static class Singleton<T>
    {
        public static T Instance { get; set; }
    }
}
