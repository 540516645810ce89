using UnityEngine;

/// <summary>
/// Small helpers on the engine's types.
/// </summary>
public static class LuviTools
{
    /// <summary>
    /// True when _inner lies wholly inside _outer; touching faces count as inside.
    /// </summary>
    public static bool EncapsulatedBound(Bounds _inner, Bounds _outer)
    {
        return _outer.Contains(_inner.min) && _outer.Contains(_inner.max);
    }
}
