/*
 * Tracks when this node enters or leaves the main camera's view and tells its guide arrow, which
 * Enable obtains and Update relies on: MoveOver once on entry and MoveOut once on exit.
 */
using UnityEngine;
using TalteBex;

public class StageNodeVisibleHandler : MonoBehaviour {

    bool isVisible;
    bool isOnScreen;
    VRGameplayGuideArrow arrow;

    public void Enable() {
        isVisible = false;
        isOnScreen = false;
        enabled = true;
        arrow = Singleton<VRGameplayGuideArrowEffect>.Instance.SetTarget(transform);
    }

    public void Disable() {
        isVisible = false;
        isOnScreen = false;
        enabled = false;
        if (arrow != null) {
            arrow.ResetTarget();
        }
    }

    void Update() {
        Vector3 pos = Camera.main.WorldToViewportPoint(transform.position);
        // z > 0 means the point is in front of the camera, and x and y must lie strictly inside
        // 0..1: (0.5, 0.5, 10) counts, (0.5, 0.5, -3) does not.
        isOnScreen = pos.z > 0 && pos.x > 0f && pos.x < 1f && pos.y > 0f && pos.y < 1f;
        if (isOnScreen && !isVisible) {
            isVisible = true;
            arrow.MoveOver();
        }
        if (!isOnScreen && isVisible) {
            isVisible = false;
            arrow.MoveOut();
        }
    }

}
