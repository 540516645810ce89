/*
 * Shows a blood overlay whose soft mask is moved toward a given screen direction. The overlay then
 * fades by one alpha per second and switches off the image, mask and component once faded.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class VRGameplayBloodEffect : TalteBex.CacheBehaviourInstance<VRGameplayBloodEffect>
{

    private const float DISSOLVE_TIME = 1;

    [SerializeField] private RectTransform imageSize;
    [SerializeField] private RectTransform mask;
    [SerializeField] private UnityEngine.UI.Image image;
    [SerializeField] private SoftMaskScript softMask;

    private Color imageColor;
    private Vector2 currentBloodPosition;
    private float alpha;

    public void SetBlood(Vector2 _pos, float _amount = 1)
    {
        // Only the direction counts: the vector is normalised and scaled to half the image size,
        // so (3, 0) on a 200 wide image puts the mask at x 100.
        currentBloodPosition = _pos.normalized;
        mask.localPosition = new Vector3(currentBloodPosition.x * imageSize.sizeDelta.x / 2, currentBloodPosition.y * imageSize.sizeDelta.y / 2, 0);
        SetEnable(true);
        // Values above 1 show as 1 but fade later, so 2 stays opaque for one second before fading.
        alpha = _amount;
        SetAlpha(alpha);
    }

    public void SetAlpha(float _alpha)
    {
        imageColor = image.color;
        imageColor.a = Clamp(_alpha);
        image.color = imageColor;
    }

    private void SetEnable(bool _enable)
    {
        enabled = _enable;
        softMask.enabled = _enable;
        image.enabled = _enable;
    }

    void Update()
    {
        if (alpha > 0)
        {
            // Scaled time, so the fade follows the time scale.
            alpha -= Time.deltaTime / DISSOLVE_TIME;
            SetAlpha(alpha);
        }
        else
        {
            SetEnable(false);
        }
    }

    float Clamp(float _float)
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

}
