/*
 * Floating score popup placed 5 units from the player toward the target and half a unit higher. It
 * drifts upward, starts fading after 0.8 seconds and disables itself 0.2 seconds later. Set resets
 * it, so pooled popups can be reused.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRGameplayScore : RenderBase
{

    private const float VIRTUAL_DISTANCE = 5;
    private const float LIFE_TIME = 0.8f;
    private const float LIFT_UP_SPEED = 0.5f;
    private const float FADE_SPEED = 0.2f;

    [SerializeField] CanvasGroup group;
    [SerializeField] Text score;
    [SerializeField] GameObject critical;
    private float lifeTime;
    private float fade;

    readonly Vector3 showOffset = new Vector3(0, 0.5f, 0);

    public void Set(Transform _player, Transform _target, int _score, bool _critical)
    {
        lifeTime = LIFE_TIME;
        fade = 1;
        group.alpha = 1;

        transform.position = _player.position;
		transform.LookAt(_target);
        // Moves along the direction LookAt gave, then lifts by the offset; the rotation from
        // LookAt is kept.
        transform.position += transform.forward * VIRTUAL_DISTANCE + showOffset;

        score.text = "+" + _score;
        critical.SetActive(_critical);

        Enable();
    }

    private void Update()
    {
        UpdateAnimation();
    }

    private void UpdateAnimation()
    {
        // Unscaled time, so the drift and the fade ignore the time scale.
        transform.position += Vector3.up * (Time.unscaledDeltaTime * LIFT_UP_SPEED);
        lifeTime -= Time.unscaledDeltaTime;
        if (lifeTime < 0)
        {
            lifeTime = 0;
            // FADE_SPEED works as a duration: alpha falls from 1 to 0 in 0.2 seconds.
            fade -= Time.unscaledDeltaTime / FADE_SPEED;
            if (fade < 0)
            {
                fade = 0;
                Disable();
            }
            group.alpha = fade;
        }
    }

}
