/*
 * Moves the player between stage nodes and starts each stage sequence once. MovePlayerToNode is
 * the central path. It switches which sequence's nodes and links are shown and teleports the
 * player. The first time a sequence is entered, it marks that sequence active and hands it to
 * stageEvent with EndSequence as the finish callback. While a sequence runs, IsActivating hides
 * its links to other sequences, and EndSequence shows them again.
 */
using UnityEngine;
using System.Collections.Generic;
using BitStrap;
using TalteBex;

public class StageManager : MonoBehaviour {

    public StageSequenceEvent stageEvent;
    [Tooltip("The file that contains all sequence data for initialize")]
    public SequenceData sequenceData;
    [Header("Stage Sequence")]
    public List<StageSequence> stageSequences = new List<StageSequence>();
    [HideInInspector]
    public StageSequence activeSequence;
    [Tooltip("Also role as 'First Node' that player spawn.")]
    public StageNodePlayer activeNodePlayer;

    public void Initialize() {
        sequenceData.Initialize(this);
        foreach (var item in stageSequences.Each()) {
            item.DisableNodePlayer();
            item.DisableLinkNodeSequence();
        }
    }

    public void RestartPlayerNode(StageNodePlayer _playerNode) {
        // EndSequence reads activeSequence, so a sequence must already have been entered. Clearing
        // both flags below lets MovePlayerToNode start that sequence again.
        EndSequence();
        foreach (var item in stageSequences.Each()) {
            item.DisableNodePlayer();
            item.DisableLinkNodeSequence();
        }

        activeSequence = null;
        activeNodePlayer = null;
        _playerNode.stageSequence.IsActive = false;
        _playerNode.stageSequence.IsActivating = false;

        stageEvent.ResetSequence();

        MovePlayerToNode(_playerNode);
    }

    public void MovePlayerToNode(StageNodePlayer _playerNode) {

        if (activeSequence != _playerNode.stageSequence && activeSequence != null) {
            activeSequence.DisableNodePlayer();
            activeSequence.DisableLinkNodeSequence();
        }

        // Within the same sequence, the node left behind was disabled when the player arrived on
        // it, so it is enabled again to be reachable.
        if (activeSequence == _playerNode.stageSequence && activeNodePlayer != _playerNode && activeNodePlayer != null) {
            activeNodePlayer.Enable();
        }

        activeSequence = _playerNode.stageSequence;
        activeSequence.EnableNodePlayer();
        // Links are only shown while no sequence event is running.
        if (!activeSequence.IsActivating) {
            activeSequence.EnableLinkNodeSequence();
        }

        activeNodePlayer = _playerNode;
        // All of the sequence's nodes were just enabled, so the one the player now stands on is
        // turned off again.
        activeNodePlayer.Disable();
        activeNodePlayer.onPlayerMoveToNode.Invoke();

        Singleton<GameplayManager>.Instance.player.transform.position = activeNodePlayer.transform.position + GameplayManager.PlayerOffset;
        Singleton<GameplayManager>.Instance.player.activeNode = activeNodePlayer;
        Singleton<GameplayManager>.Instance.player.EndEvade();

        if (!activeSequence.IsActive) {
            activeSequence.IsActive = true;
            StartSequence();
            stageEvent.StartSequence(activeSequence.GetStartSequence(), EndSequence);

            // Bunkers on this sequence's nodes and the sequence's own bunkers get fresh stats only
            // on the first entry, not on later moves within it.
            for (int i = 0; i < activeSequence.listNodePlayer.Length; i++) {
                if (activeSequence.listNodePlayer[i].bunker != null) {
                    activeSequence.listNodePlayer[i].bunker.ResetStat();
                }
            }
            for (int i = 0; i < activeSequence.listBunker.Length; i++) {
                activeSequence.listBunker[i].ResetStat();
            }
        }

        Singleton<ArrowEffectManager>.Instance.CallbackArrow();

    }

    public void StartSequence() {
        activeSequence.IsActivating = true;
        activeSequence.DisableLinkNodeSequence();
    }

    public void EndSequence() {
        activeSequence.IsActivating = false;
        activeSequence.EnableLinkNodeSequence();
    }

    public void ActiveAllCurrentPlayerNode() {
        activeSequence.EnableNodePlayerExclude(activeNodePlayer);
    }

    public void DeactiveAllCurrentPlayerNode() {
        activeSequence.DisableNodePlayer();
    }

}
