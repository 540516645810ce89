/*
 * Player teleport node; a VR tap moves the player here through the stage manager, and gaze sets
 * triggers on its light animation. Enable and Disable switch the light objects, their animator,
 * the collider and the guide-arrow handler together.
 */
using UnityEngine;
using BitStrap;
using UnityEngine.Events;
using TalteBex;

public class StageNodePlayer : CacheBehaviour {

    [HideInInspector]
    public int ID;
    [Tooltip("For multiple player node path")]
    public StageNodePlayer[] linkNodePlayer = new StageNodePlayer[] { };
    public UnityEvent onPlayerMoveToNode;
    public EntityPlayerBunker bunker;
    public Collider nodeCollider;
    public RenderBase nodeLight;
    public StageSequence stageSequence;
    public StageNodeVisibleHandler visibleHandler;
    /// <summary>
    /// Starts true, so a first Enable does nothing until Disable has run; the checks make repeated
    /// Enable or Disable calls no-ops.
    /// </summary>
    bool isActive = true;

    public void Enable() {
        if (isActive) {
            return;
        }
        isActive = true;
        nodeLight.animator.enabled = true;
        nodeCollider.enabled = true;
        nodeLight.Enable();
        visibleHandler.Enable();
    }

    public void Disable() {
        if (!isActive) {
            return;
        }
        isActive = false;
        nodeLight.animator.enabled = false;
        nodeCollider.enabled = false;
        nodeLight.Disable();
        visibleHandler.Disable();
    }

    public void OnVRTap() {
        Singleton<GameplayManager>.Instance.stage.MovePlayerToNode(this);
    }

    public void OnVRGaze() {
        nodeLight.animator.SetTrigger("Active");
    }

    public void OnVRExit() {
        nodeLight.animator.SetTrigger("Idle");
    }
}
