/*
 * Shows a LineRenderer ray. While the component is enabled, Update stretches it each frame from
 * this object to the target and hides it once the countdown runs out. Show(target, seconds) sets
 * both values and starts the ray. ForceShow makes the ray visible with Update off, so it keeps its
 * last length and stays up until Hide is called.
 */
using TalteBex;
using UnityEngine;

#pragma warning disable 0618

public class WeaponEnemyRay : CacheBehaviour
{
    private const float OVERLAP = 1.5f;
    public LineRenderer line;

    private Transform target;
    private float time;

    public void Show(Transform _target, float _dissolveSec)
    {
        target = _target;
        time = _dissolveSec;
        Show();
    }

    public void SetLength(float _length)
    {
        line.SetPosition (0, Vector3.zero);
        line.SetPosition (1, Vector3.forward * _length);
    }

    public void ForceShow()
    {
        gameObject.SetActive(true);
        enabled = false;
    }

    public void Show()
    {
        enabled = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        enabled = false;
        gameObject.SetActive(false);
    }

    void Update()
    {
        UpdateLength();
        UpdateTime();
    }

    void UpdateLength()
    {
        SetLength(Vector3.Distance(transform.position, target.position));
    }

    void UpdateTime()
    {
        if (time > 0) time -= Time.deltaTime;
        else Hide();
    }
}
