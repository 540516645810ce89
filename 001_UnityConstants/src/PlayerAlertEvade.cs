/*
 * Fades an evade alert in or out over `second` seconds by moving t between 0 and 1 and using it as
 * the canvas group alpha. The component disables itself when a fade completes. Show activates the
 * root at once, while the root is deactivated only when a fade-out reaches zero.
 */
using UnityEngine;

public class PlayerAlertEvade : TalteBex.CacheBehaviour
{

    [SerializeField] private CanvasGroup group;
    [SerializeField] private GameObject root;

    public float second = 1f;

    private float t;
    private bool isActive;

    public void Show()
    {
        this.isActive = true;
        this.enabled = true;
        this.root.SetActive(true);
    }

    public void Hide()
    {
        this.isActive = false;
        // Re-enabling is needed so Update runs the fade-out; the root stays visible until t drops
        // below zero.
        this.enabled = true;
    }

    private void Update()
    {
        if (this.isActive)
        {
            this.t += Time.deltaTime / second;
        }
        else
        {
            this.t -= Time.deltaTime / second;
        }
        if (this.t < 0f)
        {
            this.t = 0f;
            this.enabled = false;
            this.group.alpha = 0f;
            this.root.SetActive(false);
        }
        else if (this.t > 1f)
        {
            this.t = 1f;
            this.enabled = false;
            this.group.alpha = 1f;
        }
        else
        {
            this.group.alpha = t;
        }
    }

}
