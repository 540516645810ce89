/*
 * Shows a health bar at full alpha when SetHealth is called, keeps it for hideDelay seconds, then
 * fades it at hideSpeed alpha per second and disables itself. UpdateHealth changes the value
 * without showing the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRGameplayHealthEffect : TalteBex.CacheBehaviourInstance<VRGameplayHealthEffect>
{
    [SerializeField] private float hideDelay;
    [SerializeField] private float hideSpeed;
    [SerializeField] private CanvasGroup group;
    [SerializeField] private Slider slider;
    private float delay;
    private float speed;
    private float time;

    public void UpdateHealth(float _amount)
    {
        slider.value = Clamp01(_amount);
    }

    public void SetHealth(float _amount)
    {
        delay = hideDelay;
        time = 1;
        UpdateHealth(_amount);
        group.alpha = Clamp01(time);
        // Enabling restarts the countdown, and a call during a fade brings the bar back to full.
        if (!enabled)
        {
            enabled = true;
        }
    }

    float Clamp01(float _float)
    {
        if (_float > 1)
        {
            return 1;
        }
        else if (_float < 0)
        {
            return 0;
        }
        return _float;
    }

    void Update()
    {
        // With hideDelay 2 and hideSpeed 0.5 the bar stays opaque for 2 unscaled seconds and is
        // gone 2 seconds after that.
        delay -= Time.unscaledDeltaTime;
        if (delay < 0)
        {
            time -= Time.unscaledDeltaTime * hideSpeed;
            group.alpha = Clamp01(time);
            if (time < 0)
            {
                delay = 0;
                time = 0;
                enabled = false;
            }
        }
    }
}
