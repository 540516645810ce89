/*
 * Health bar for one listened creature, read from its HealthPercent each frame. It fades in while
 * shown and out while hidden, disabling itself at zero alpha. With no creature set it falls back
 * to hidden, and Space toggles it while one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRGameplayBossHealthEffect : TalteBex.CacheBehaviourInstance<VRGameplayBossHealthEffect>
{
    [SerializeField] private float fadeSpeed;
    [SerializeField] private CanvasGroup group;
    [SerializeField] private Slider slider;
    private bool isShow;
    private float cacheAmount;
    private EntityCreature listenerTarget;

    public void UpdateHealth(float _amount)
    {
        if (!isShow)
        {
            return;
        }
        // Skips the slider write when the value has not changed; hidden bars keep their old value.
        if (cacheAmount != _amount)
        {
            cacheAmount = _amount;
            slider.value = Clamp01(_amount);
        }
    }

    public void SetListener(EntityCreature _entity)
    {
        listenerTarget = _entity;
    }

    public void ClearListener()
    {
        listenerTarget = null;
    }

    public void Show()
    {
        isShow = true;
        enabled = true;
    }

    public void Hide()
    {
        isShow = false;
        // Stays enabled so Update can fade the group out; Update disables it at alpha 0.
        enabled = true;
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
        if (isShow && group.alpha < 1)
        {
            // Steps by fadeSpeed alpha per second, each frame's step capped at 1.
            group.alpha += Clamp01(fadeSpeed * Time.deltaTime);
        }
        if (!isShow && group.alpha > 0)
        {
            group.alpha -= Clamp01(fadeSpeed * Time.deltaTime);
            if (group.alpha == 0)
            {
                enabled = false;
            }
        }
        // Hides the bar when there is no target; the fade above runs on later frames.
        if (listenerTarget == null)
        {
            isShow = false;
            return;
        }
        UpdateHealth(listenerTarget.stat.HealthPercent);
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (isShow)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }
    }

}
