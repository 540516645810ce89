/*
 * Drives damage visuals from a health fraction. Smoke and fire emission rates rise linearly as
 * health falls, and sparks play only below half health.
 */
using TalteBex;
using UnityEngine;

public class ParticleHealthEffect : CacheBehaviour
{

    public ParticleSystem smoke;
    public float smokeMin = 1f;
    public float smokeMax = 7f;
    public ParticleSystem fire;
    public float fireMin;
    public float fireMax = 6f;
    public ParticleSystem spark;

    /// <summary>
    /// Example: health 0.25 gives t 0.75, smoke 1 + 0.75 × 6 = 5.5, fire 0 + 0.75 × 6 = 4.5, and
    /// sparks play. Health above 1 clamps to the minimum rates.
    /// </summary>
    public void SetHealth(float _healthPercent)
    {
        float smokeRate = Lerp(smokeMin, smokeMax, Clamp01(1f - _healthPercent));
        var smokeEmission = smoke.emission;
        smokeEmission.rate = new ParticleSystem.MinMaxCurve(smokeRate);
        smoke.Play();

        float fireRate = Lerp(fireMin, fireMax, Clamp01(1f - _healthPercent));
        var fireEmission = fire.emission;
        fireEmission.rate = new ParticleSystem.MinMaxCurve(fireRate);
        fire.Play();

        if (_healthPercent < 0.5f)
        {
            spark.Play();
        }
        else
        {
            spark.Stop();
        }
    }

    private float Clamp01(float _value)
    {
        if (_value < 0f)
            return 0f;

        if (_value > 1f)
            return 1f;

        return _value;
    }

    private float Lerp(float _min, float _max, float _t)
    {
        return _min + (_t * (_max - _min));
    }

}
