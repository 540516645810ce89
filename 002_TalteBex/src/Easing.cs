/// <summary>
/// Easing equations in the (t, b, c, d) form: time, start value, change and duration. They are not
/// clamped, so a time past the duration runs past the end value.
/// </summary>
public static class Easing
{
    public static float QuadEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t + b;
    }

    public static float QuintEaseIn(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t * t * t + b;
    }

    public static float QuintEaseOut(float t, float b, float c, float d)
    {
        t = t / d - 1f;
        return c * (t * t * t * t * t + 1f) + b;
    }
}
