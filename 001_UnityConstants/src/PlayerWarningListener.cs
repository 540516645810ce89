/*
 * Shows a warning arrow that turns toward a target and grows from 0 to MAX_LENGTH over the time
 * passed to Show, then hides itself; it also hides as soon as the target is gone.
 */
using UnityEngine;

public class PlayerWarningListener : MonoBehaviour {

    const float MAX_LENGTH = 1.5f;

    public Transform hitListener;
    public Transform hitHead;
    public Transform hitArrow;
    public GameObject hitArrowObj;

    Camera cam;
    Transform target;
    Vector3 scale;
    float time = 1.0f;
    float length = MAX_LENGTH;

    public void Show(Transform _target, float _time) {

        if (cam == null) {
            cam = Camera.main;
        }

        length = 0f;
        time = _time;

        target = _target;

        hitArrowObj.SetActive(true);
        enabled = true;

    }

    public void Hide() {
        length = 0f;
        time = 0f;
        target = null;
        hitArrowObj.SetActive(false);
        enabled = false;
    }

    void Update() {

        if (target == null) {
            Hide();
            return;
        }

        hitListener.LookAt(target, Vector3.up);
        // Growth is scaled so the full length is reached after time seconds: with time 2, length
        // gains 0.75 per second.
        length += (Time.deltaTime / time) * MAX_LENGTH;

        if (length > MAX_LENGTH) {
            Hide();
        }

        scale = hitArrow.localScale;
        scale.z = length;
        hitArrow.localScale = scale;

    }
}
