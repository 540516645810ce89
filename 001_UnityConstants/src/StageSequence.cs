/*
 * Scene component for one stage section. It holds the section's ordered Sequence array and the
 * player nodes, AI paths, waypoint arrows and bunkers linked to it. Its methods turn groups of
 * player nodes and link arrows on or off together, and give indexed access to the first Sequence
 * and to AI paths.
 */
using TalteBex;
using UnityEngine;

public class StageSequence : CacheBehaviour
{
    public int                      ID;
    public Sequence[]               sequences;

    [HideInInspector]
	public bool						IsActive;
    [HideInInspector]
    public bool						IsActivating;

    /// <summary>
    /// Arrays default to empty, so the loops below run zero times instead of throwing when nothing
    /// is assigned.
    /// </summary>
    public StageNodePlayer[]        linkNodeSequences = new StageNodePlayer[0];
    public ArrowEffector[]          linkWaypointEffector = new ArrowEffector[0];
    public StageNodePlayer[]        listNodePlayer = new StageNodePlayer[0];
    public StageNodeAI[]            listNodeAI = new StageNodeAI[0];
    [BitStrap.ReadOnly, Header("Batch Only")]
    public EntityEnemyBunker[]      listBunker = new EntityEnemyBunker[0];

    public void EnableLinkNodeSequence()
    {
        for (int i = 0; i < linkNodeSequences.Length; i++)
            linkNodeSequences[i].Enable();
        for (int i = 0; i < linkWaypointEffector.Length; i++)
        {
            // Missing waypoint effectors are skipped, but every linkNodeSequences entry must be
            // set.
            if (linkWaypointEffector[i] != null)
                linkWaypointEffector[i].Enable();
        }
    }

    public void DisableLinkNodeSequence()
    {
        for (int i = 0; i < linkNodeSequences.Length; i++)
            linkNodeSequences[i].Disable();
        for (int i = 0; i < linkWaypointEffector.Length; i++)
        {
            if (linkWaypointEffector[i] != null)
                linkWaypointEffector[i].Disable();
        }
    }

    public void EnableNodePlayer()
    {
        for (int i = 0; i < listNodePlayer.Length; i++)
            listNodePlayer[i].Enable();
    }

    public void EnableNodePlayerExclude(StageNodePlayer _node)
    {
        for (int i = 0; i < listNodePlayer.Length; i++)
        {
            // Disables only the node equal to the argument and enables every other node in
            // listNodePlayer.
            if (listNodePlayer[i] == _node)
                listNodePlayer[i].Disable();
            else
                listNodePlayer[i].Enable();
        }
    }

    public void DisableNodePlayer()
    {
        for (int i = 0; i < listNodePlayer.Length; i++)
            listNodePlayer[i].Disable();
    }

    public Sequence GetStartSequence()
    {
        // Throws if sequences is empty. InitializeNodeBlank in SequenceData fills it with one
        // element.
        return sequences[0];
    }

    public StageNodeAI GetNodeAI(int _id)
    {
        // Indexed by array position, so _id must fall within listNodeAI.
        return listNodeAI[_id];
    }
}
