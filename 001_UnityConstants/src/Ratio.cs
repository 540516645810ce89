using UnityEngine;

public class Ratio : MonoBehaviour
{
    /// <summary>
    /// Set when the component is constructed, so later screen resizes are not reflected.
    /// </summary>
    Vector2 ratio = CalculateMath.FindRatio(Screen.width, Screen.height);

    void Start()
    {
        Debug.Log("screen : " + Screen.width + " : " + Screen.height);
        Debug.Log("Find ratio : " + ratio);
    }
}
