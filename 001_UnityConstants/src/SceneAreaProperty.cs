/*
 * Holds a sequence ID and player node ID pair and hands it to the SceneAreaManager singleton,
 * whose Awake must already have run.
 */
using UnityEngine;
using TalteBex;

public class SceneAreaProperty : CacheBehaviour {

    [SerializeField]
    int sequenceID;
    [SerializeField]
    int playerNodeID;

    public int SequenceID {
        get { return sequenceID; }
    }

    public int PlayerNodeID {
        get { return playerNodeID; }
    }
    
    public void SetSceneArea() {
        Singleton<SceneAreaManager>.Instance.SetSceneArea(sequenceID, playerNodeID);
    }


}
