/*
 * Gives width over height, with height as 1: 1920 and 1080 give (1.78, 1).
 */
using UnityEngine;

public class CalculateMath
{
    public static Vector2 FindRatio(int x, int y)
    {
        return new Vector2((float)x / y, 1);
    }
}
