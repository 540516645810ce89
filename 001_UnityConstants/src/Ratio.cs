using UnityEngine;

public class Ratio : MonoBehaviour
{
    /// <summary>
    /// Set at Start, so later screen resizes are not reflected.
    /// </summary>
    Vector2 ratio;

    void Start()
    {
        ratio = CalculateMath.FindRatio(Screen.width, Screen.height);
        Debug.Log("screen : " + Screen.width + " : " + Screen.height);
        Debug.Log("Find ratio : " + ratio);
    }
}
