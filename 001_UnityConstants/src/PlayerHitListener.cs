/*
 * Shows a damage arrow whose length grows with each hit and shrinks over time. Show adds damage to
 * the length and switches the arrow and this component on. Update then shortens the arrow by SPEED
 * per second, writes the length to its z scale and calls Hide once it runs out.
 */
using UnityEngine;

public class PlayerHitListener : MonoBehaviour {

    const float DAMAGE = 10.0f;
    const float SPEED = 2.0f;

    public Transform hitListener;
    public Transform hitHead;
    public Transform hitArrow;
    public GameObject hitArrowObj;

    Camera cam;
    Vector3 scale;
    float length = 0.0f;

    public void Show(float _damage) {

        if (cam == null) {
            cam = Camera.main;
        }

        // Each DAMAGE of damage adds one unit, capped at 2: a 15 hit on a 0.5 arrow gives 1.5 +
        // 0.5 = 2.
        length = Clamp(_damage / DAMAGE + length, 0.0f, 2.0f);

        hitArrowObj.SetActive(true);
        enabled = true;

    }

    public Vector2 CalculateBloodPos() {

        // cam is only assigned in Show, so Show must run first; the result is the listener's
        // screen offset from the head, in pixels.
        Vector3 listenerPoint = cam.WorldToScreenPoint(hitListener.position);
        Vector3 headPoint = cam.WorldToScreenPoint(hitHead.position);

        listenerPoint = listenerPoint - headPoint;

        return new Vector2(listenerPoint.x, listenerPoint.y);

    }

    public void Look(Vector3 _pos) {
        hitListener.LookAt(_pos, Vector3.up);
    }

    public void Hide() {
        hitArrowObj.SetActive(false);
        enabled = false;
    }

    void Update() {

        length -= Time.deltaTime * SPEED;

        if (length < 0) {
            length = 0;
            Hide();
        }

        scale = hitArrow.localScale;
        scale.z = length;
        hitArrow.localScale = scale;

    }

    float Clamp(float _clamp, float _min, float _max) {
        if (_clamp > _max) {
            return _max;
        } else if (_clamp < _min) {
            return _min;
        }
        return _clamp;
    }

}
