/*
 * AI path node. Choose returns a random linked node, or null when there are no links.
 */
using UnityEngine;
using TalteBex;

public class StageNodeAI : CacheBehaviour {

    [SerializeField]
    [Tooltip("Flag. Check this if NodePath is just walking checkpoint to next node.")]
    bool isCheckpoint;
    [SerializeField]
    [Tooltip("For multiple AI NodePath")]
    StageNodeAI[] link = new StageNodeAI[] { };

    [HideInInspector]
    public int ID = -1;

    public bool IsCheckpoint {
        get { return isCheckpoint; }
    }

    public EntityEnemyBunker bunker;

    public StageNodeAI Choose() {
        if (link.Length > 0) {
            // Random.Range with ints excludes the max, so three links give index 0, 1 or 2.
            return link[Random.Range(0, link.Length)];
        } else {
            return null;
        }
    }

}
