/*
 * Sets the x scale of each direct child of the rect to the screen's width over height, such as
 * 1.78 for 1920 by 1080. When Unity VR is on, the scale goes back to 1. It runs at Start and
 * whenever RefreshUIScale is called.
 */
using UnityEngine;
using UnityEngine.VR;

public class VRGameplayUIRatio : MonoBehaviour
{

    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private bool autoscale = true;

    void Start()
    {
        RefreshUIScale();
    }

    public void RefreshUIScale()
    {
        var screenSize = CalculateMath.FindRatio(Screen.width, Screen.height);

        if (VRSettings.enabled)
        {
            screenSize = Vector2.one;
        }

        foreach (RectTransform children in rectTransform)
        {
            children.localScale = screenSize;
        }
    }

    private void Reset()
    {
        // An editor Reset fills the rect with this object's own RectTransform when none is set.
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
    }

}
