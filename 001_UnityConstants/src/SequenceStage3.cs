/*
 * Builds the enemy-spawn schedules for a stage of 28 nodes. Initialize walks the StageManager's
 * stageSequences array by index and passes each entry to a builder that fills its sequences field.
 * Each builder allocates a Sequence array, adds lambdas keyed by a float time that spawn enemies
 * at points in the node's listNodeAI list, can hook a weapon-item drop onto an enemy's onDead, and
 * ends with a sort call. The lambdas capture the StageSequence and only index listNodeAI when they
 * run, so the point lists must be filled by then rather than when Initialize runs. Node 26 instead
 * schedules a warning and a single boss whose callbacks tie it into the boss health display, the
 * stage event, bullet time and stage clear.
 */
using TalteBex;
using System;
using UnityEngine;

/// <summary>
/// Declares no fields, so every bit of state it builds is written into the StageSequence objects
/// passed in. Each spawner kind is called with the same trailing numbers across the whole file
/// (assault 1 and 0.5, sniper 3, RPG 6, sphere 1, robot 4 and 2), and the second argument is true
/// in every spawn call, so tuning one enemy kind means editing every call of that kind.
/// </summary>
public class SequenceStage3 : SequenceData
{
    /// <summary>
    /// Sets nothing; the real setup happens only when Initialize is called with a StageManager.
    /// </summary>
    public SequenceStage3() { }



    /// <summary>
    /// Indices 0 through 27 are read directly, so stageSequences must hold at least 28 entries, or
    /// the first missing index throws before the later nodes are built. Ten nodes (0, 3, 7, 9, 13,
    /// 15, 19, 21, 23 and 27) go to InitializeNodeBlank, node 26 goes to the boss builder, and the
    /// other seventeen each have their own numbered builder. Moving a fight to another node means
    /// changing both the index and the builder named on that line.
    /// </summary>
    public override void Initialize(StageManager _stageManager)
    {
        InitializeNodeBlank(_stageManager.stageSequences[0]);           // NODE 0
        InitializeNode01(_stageManager.stageSequences[1]);              // NODE 1
        InitializeNode02(_stageManager.stageSequences[2]);              // NODE 2
        InitializeNodeBlank(_stageManager.stageSequences[3]);           // NODE 3

        InitializeNode04(_stageManager.stageSequences[4]);              // NODE 4
        InitializeNode05(_stageManager.stageSequences[5]);              // NODE 5
        InitializeNode06(_stageManager.stageSequences[6]);              // NODE 6
        InitializeNodeBlank(_stageManager.stageSequences[7]);           // NODE 7

        InitializeNode08(_stageManager.stageSequences[8]);              // NODE 8
        InitializeNodeBlank(_stageManager.stageSequences[9]);           // NODE 9

        InitializeNode10(_stageManager.stageSequences[10]);             // NODE 10
        InitializeNode11(_stageManager.stageSequences[11]);             // NODE 11
        InitializeNode12(_stageManager.stageSequences[12]);             // NODE 12
        InitializeNodeBlank(_stageManager.stageSequences[13]);          // NODE 13

        InitializeNode14(_stageManager.stageSequences[14]);             // NODE 14
        InitializeNodeBlank(_stageManager.stageSequences[15]);          // NODE 15
        InitializeNode16(_stageManager.stageSequences[16]);             // NODE 16
        InitializeNode17(_stageManager.stageSequences[17]);             // NODE 17
        InitializeNode18(_stageManager.stageSequences[18]);             // NODE 18

        InitializeNodeBlank(_stageManager.stageSequences[19]);          // NODE 19
        InitializeNode20(_stageManager.stageSequences[20]);             // NODE 20
        InitializeNodeBlank(_stageManager.stageSequences[21]);          // NODE 21
        InitializeNode22(_stageManager.stageSequences[22]);             // NODE 22

        InitializeNodeBlank(_stageManager.stageSequences[23]);          // NODE 23
        InitializeNode24(_stageManager.stageSequences[24]);             // NODE 24
        InitializeNode25(_stageManager.stageSequences[25]);             // NODE 25
        // Node 26, just before the final blank node 27, is the only node built by the boss
        // builder.
        InitializeNodeBoss(_stageManager.stageSequences[26]);           // NODE 26
        InitializeNodeBlank(_stageManager.stageSequences[27]);          // NODE 27
    }



    /// <summary>
    /// Sequence 0 spaces three assault soldiers at 0.5, 2.5 and 5. Sequence 1 is one soldier
    /// carrying the assault-rifle drop, and sequence 2 sets two RPG soldiers among three assault
    /// soldiers up to time 12. The highest point used is listNodeAI[5], so this node needs at least
    /// six AI points.
    /// </summary>
    private void InitializeNode01(StageSequence _seq)
    {
        // SetupSequence(3) must give at least three Sequence slots because indices 0, 1 and 2 are
        // filled below. Adding a sequence index in any builder needs a matching rise in its count
        // here.
        _seq.sequences = SetupSequence(3);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f));
        _seq.sequences[0].Add(2.5f, () => SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5f));
        _seq.sequences[0].Add(5, () => SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f));
        // The drop is hooked after the spawn returns. The onDead lambda captures entity and reads
        // its transform only when it fires, so the rifle appears where the soldier dies, not where
        // it spawned.
        _seq.sequences[1].Add(0, () =>
        {
            var entity = SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5f);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        // Points 1, 2 and 0 are reused from sequence 0; each call spawns a new enemy, so a point
        // can serve any number of spawns across sequences.
        _seq.sequences[2].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[4], true, 6F));
        _seq.sequences[2].Add(2, () => SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5f));
        _seq.sequences[2].Add(4.5f, () => SpawnSodierRPG(_seq.listNodeAI[5], true, 6F));
        _seq.sequences[2].Add(9, () => SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f));
        _seq.sequences[2].Add(12, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f));
        // Runs once after every Add for the node. The boss builder calls Sort on its one Sequence
        // directly instead.
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Sequence 0 brings three assault soldiers within 4 units of time. Sequence 1 adds a sniper
    /// and, at 4, a soldier carrying the RPG drop. Sequence 2 ends with two snipers at 7 and 8.
    /// Points up to listNodeAI[5] are used, so six are needed.
    /// </summary>
    private void InitializeNode02(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(3);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f));
        _seq.sequences[0].Add(1.5f, () => SpawnSodierAssult(_seq.listNodeAI[4], true, 1F, 0.5f));
        _seq.sequences[0].Add(4, () => SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5f));
        _seq.sequences[1].Add(0, () => SpawnSodierSniper(_seq.listNodeAI[1], true, 3F));
        // Same capture pattern as node 01's rifle carrier, here dropping an RPG item at the
        // soldier's death position.
        _seq.sequences[1].Add(4, () =>
        {
            var entity = SpawnSodierAssult(_seq.listNodeAI[5], true, 1F, 0.5f);
            entity.onDead += () => SpawnItemRPG(entity.transform.position);
        });
        _seq.sequences[2].Add(0, () => SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5f));
        _seq.sequences[2].Add(1, () => SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f));
        _seq.sequences[2].Add(2, () => SpawnSodierAssult(_seq.listNodeAI[4], true, 1F, 0.5f));
        _seq.sequences[2].Add(7, () => SpawnSodierSniper(_seq.listNodeAI[0], true, 3F));
        _seq.sequences[2].Add(8, () => SpawnSodierSniper(_seq.listNodeAI[1], true, 3F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Two sequences, with snipers on points 6 and 7, so this node needs eight AI points. Sequence
    /// 0 runs to 16 and ends with a bomb-throwing soldier who carries the assault-rifle drop.
    /// </summary>
    private void InitializeNode04(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(2);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f));
        _seq.sequences[0].Add(2, () => SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f));
        _seq.sequences[0].Add(5, () => SpawnSodierAssult(_seq.listNodeAI[4], true, 1F, 0.5f));
        _seq.sequences[0].Add(8, () => SpawnSodierSniper(_seq.listNodeAI[7], true, 3F));
        _seq.sequences[0].Add(10.5f, () => SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5f));
        _seq.sequences[0].Add(14, () => SpawnSodierSniper(_seq.listNodeAI[6], true, 3F));
        _seq.sequences[0].Add(16, () =>
        {
            // The last true is _throwBomb: this soldier also throws bombs.
            var entity = SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5f, true);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        // Sequence 1 sends four assault soldiers one unit of time apart, on points 0 to 3 of this
        // node.
        _seq.sequences[1].Add(0, () => SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5f));
        _seq.sequences[1].Add(1, () => SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f));
        // A second bomb thrower, using the same trailing true as the soldier at 16 in sequence 0.
        _seq.sequences[1].Add(2, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f, true));
        _seq.sequences[1].Add(3, () => SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5f));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Sphere enemies first show up here, as a blast-gun carrier at 8 in sequence 0. Both sequences
    /// open with or include a bomb-throwing assault soldier and close with a sniper. Points up to
    /// listNodeAI[5] are used.
    /// </summary>
    private void InitializeNode05(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(2);
        // A bomb thrower at time 0, so sequence 0 starts with bombs right away rather than after
        // the 0.5 lead used by most sequence 0s.
        _seq.sequences[0].Add(0, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f, true));
        _seq.sequences[0].Add(2, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[0].Add(6.5f, () => SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5f));
        _seq.sequences[0].Add(8, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[2], true, 1F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[0].Add(12, () => SpawnSodierSniper(_seq.listNodeAI[5], true, 3F));
        _seq.sequences[1].Add(0.5f, () => SpawnSodierSphere(_seq.listNodeAI[2], true, 1F));
        _seq.sequences[1].Add(2, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[1].Add(4, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f, true));
        _seq.sequences[1].Add(8, () => SpawnSodierSniper(_seq.listNodeAI[4], true, 3F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Sequence 0 holds three assault soldiers (the third throws bombs) and then a blast-gun sphere
    /// at 8. Sequence 1 mixes two spheres, two snipers and two assault soldiers up to 12. Point 6
    /// is used, so seven points are needed.
    /// </summary>
    private void InitializeNode06(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(2);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f));
        _seq.sequences[0].Add(1, () => SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5f));
        _seq.sequences[0].Add(2, () => SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f, true));
        _seq.sequences[0].Add(8, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[5], true, 1F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[1].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[6], true, 1F));
        _seq.sequences[1].Add(1, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[1].Add(5, () => SpawnSodierSniper(_seq.listNodeAI[3], true, 3F));
        _seq.sequences[1].Add(8, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f));
        _seq.sequences[1].Add(9, () => SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f));
        _seq.sequences[1].Add(12, () => SpawnSodierSniper(_seq.listNodeAI[4], true, 3F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Three sequences built around spheres, snipers and RPG soldiers, with a blast-gun drop in
    /// both sequence 0 (at 6) and sequence 1 (at 10.5). Points 0 to 5 are used.
    /// </summary>
    private void InitializeNode08(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(3);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[0].Add(1.5f, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[0].Add(6, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[3], true, 1F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[1].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[1].Add(2, () => SpawnSodierSniper(_seq.listNodeAI[0], true, 3F));
        _seq.sequences[1].Add(4, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[1].Add(6, () => SpawnSodierRPG(_seq.listNodeAI[1], true, 6F));
        // The second blast-gun carrier of this node; each carrier hooks its own onDead, so each of
        // them can drop an item.
        _seq.sequences[1].Add(10.5f, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[5], true, 1F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        // Sequence 2 packs two RPG soldiers, a sniper and a sphere into the first 4 units of time.
        _seq.sequences[2].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[2], true, 6F));
        _seq.sequences[2].Add(1, () => SpawnSodierSniper(_seq.listNodeAI[0], true, 3F));
        _seq.sequences[2].Add(2, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[2].Add(4, () => SpawnSodierRPG(_seq.listNodeAI[1], true, 6F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Robots first show up here, and this node has no item drop. Sequence 0 is one robot, sequence
    /// 1 is four robots up to 10, and sequence 2 sets two RPG soldiers among four robots up to 16.
    /// Points 0 to 5 are used.
    /// </summary>
    private void InitializeNode10(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(3);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[1].Add(0, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[1].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[1].Add(6, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[1].Add(10, () => SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F));
        _seq.sequences[2].Add(0, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[2].Add(2, () => SpawnSodierRPG(_seq.listNodeAI[5], true, 6F));
        _seq.sequences[2].Add(5, () => SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F));
        _seq.sequences[2].Add(9, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[2].Add(13, () => SpawnSodierRPG(_seq.listNodeAI[4], true, 6F));
        _seq.sequences[2].Add(16, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Three sequences of mixed kinds; the only drop is the assault-rifle soldier at 8 in sequence
    /// 0. Point 6 is used by sequence 2, so seven points are needed.
    /// </summary>
    private void InitializeNode11(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(3);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierRPG(_seq.listNodeAI[2], true, 6F));
        _seq.sequences[0].Add(2.5f, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[0].Add(5, () => SpawnSodierSniper(_seq.listNodeAI[3], true, 3F));
        _seq.sequences[0].Add(8, () =>
        {
            var entity = SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        // This entry and the next share time 0, and both are kept. Nothing in this builder sets
        // which of the two runs first.
        _seq.sequences[1].Add(0, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f));
        _seq.sequences[1].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[1].Add(5, () => SpawnSodierSniper(_seq.listNodeAI[3], true, 3F));
        _seq.sequences[1].Add(7, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[1].Add(9, () => SpawnSodierRPG(_seq.listNodeAI[1], true, 6F));
        _seq.sequences[1].Add(12, () => SpawnSodierRPG(_seq.listNodeAI[2], true, 6F));
        // Sequence 2 holds spheres only: two at time 0 and a third at 4.
        _seq.sequences[2].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[2].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[2].Add(4, () => SpawnSodierSphere(_seq.listNodeAI[6], true, 1F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Sequence 0 is one sphere carrying the blast-gun drop. Sequence 1 spawns four spheres one
    /// unit apart on points 2 to 5. Sequence 2 mixes spheres with an RPG soldier and a sniper.
    /// </summary>
    private void InitializeNode12(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(3);
        _seq.sequences[0].Add(0, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[3], true, 1F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[1].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[2], true, 1F));
        _seq.sequences[1].Add(1, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[1].Add(2, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[1].Add(3, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[2].Add(0.5f, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[2].Add(2, () => SpawnSodierRPG(_seq.listNodeAI[1], true, 6F));
        _seq.sequences[2].Add(6, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[2].Add(8, () => SpawnSodierSniper(_seq.listNodeAI[0], true, 3F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Four sequences. Sequence 1 is a single sphere that drops the assault rifle, which is unlike
    /// other nodes, where sphere carriers drop the blast gun. Sequence 2 spawns four spheres half a
    /// unit apart on points 2 to 5.
    /// </summary>
    private void InitializeNode14(StageSequence _seq)
    {
        // Four slots, because indices 0 to 3 are filled below.
        _seq.sequences = SetupSequence(4);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[0].Add(2, () => SpawnSodierRPG(_seq.listNodeAI[1], true, 6F));
        _seq.sequences[0].Add(6, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[0].Add(8, () => SpawnSodierSniper(_seq.listNodeAI[0], true, 3F));
        _seq.sequences[1].Add(0, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[3], true, 1F);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        _seq.sequences[2].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[2], true, 1F));
        _seq.sequences[2].Add(0.5f, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[2].Add(1, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[2].Add(1.5f, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[3].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[1], true, 6F));
        _seq.sequences[3].Add(1, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[3].Add(4, () => SpawnSodierSniper(_seq.listNodeAI[0], true, 3F));
        _seq.sequences[3].Add(7, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[3].Add(10, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Five sequences with points up to listNodeAI[9], so ten AI points are needed. Sequence 0 ends
    /// with a rifle carrier, sequence 2 is one sphere carrying the machine-gun drop, sequence 3 is
    /// a ten-spawn run one unit apart, and sequence 4 takes the machine gun back.
    /// </summary>
    private void InitializeNode16(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(5);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f));
        _seq.sequences[0].Add(1.5f, () => SpawnSodierSphere(_seq.listNodeAI[8], true, 1F));
        _seq.sequences[0].Add(4, () => SpawnSodierAssult(_seq.listNodeAI[6], true, 1F, 0.5f));
        _seq.sequences[0].Add(6, () =>
        {
            var entity = SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        _seq.sequences[1].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[8], true, 1F));
        _seq.sequences[1].Add(1, () => SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5f));
        _seq.sequences[1].Add(3, () => SpawnSodierRPG(_seq.listNodeAI[5], true, 6F));
        _seq.sequences[1].Add(5, () => SpawnSodierSphere(_seq.listNodeAI[7], true, 1F));
        _seq.sequences[1].Add(6, () => SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5f));
        _seq.sequences[1].Add(9, () => SpawnSodierSniper(_seq.listNodeAI[4], true, 3F));
        _seq.sequences[1].Add(11, () => SpawnSodierSphere(_seq.listNodeAI[9], true, 1F));
        // The machine-gun source for this node; sequence 4 below is the matching step that takes
        // it away.
        _seq.sequences[2].Add(0, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[8], true, 1F);
            entity.onDead += () => SpawnItemMachineGun(entity.transform.position);
        });
        _seq.sequences[3].Add(0, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f));
        _seq.sequences[3].Add(1, () => SpawnSodierRPG(_seq.listNodeAI[3], true, 6F));
        _seq.sequences[3].Add(2, () => SpawnSodierSphere(_seq.listNodeAI[7], true, 1F));
        _seq.sequences[3].Add(3, () => SpawnSodierAssult(_seq.listNodeAI[6], true, 1F, 0.5f));
        _seq.sequences[3].Add(4, () => SpawnSodierRPG(_seq.listNodeAI[5], true, 6F));
        _seq.sequences[3].Add(5, () => SpawnSodierSphere(_seq.listNodeAI[9], true, 1F));
        _seq.sequences[3].Add(6, () => SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5f));
        _seq.sequences[3].Add(7, () => SpawnSodierSniper(_seq.listNodeAI[4], true, 3F));
        _seq.sequences[3].Add(8, () => SpawnSodierSphere(_seq.listNodeAI[8], true, 1F));
        _seq.sequences[3].Add(9, () => SpawnSodierSniper(_seq.listNodeAI[2], true, 3F));
        // Reads the player's weapon state when the action fires, not during setup. SetWeapon is
        // called only when the machine gun is the equipped weapon, so a pistol or any other
        // picked-up weapon stays in hand.
        _seq.sequences[4].Add(0, () =>
        {
            var playerWeapon = GameplayManager.Instance.player.playerWeapon;
            if (playerWeapon.currentWeapon == playerWeapon.MachineGun.weapon)
                playerWeapon.SetWeapon(playerWeapon.Pistol.weapon);
        });
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Three sequences built mostly from robots. A robot carries the blast-gun drop at 6 in
    /// sequence 0, and an RPG soldier carries the RPG drop at 8 in sequence 1. Points up to
    /// listNodeAI[7] are used, so eight are needed.
    /// </summary>
    private void InitializeNode17(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(3);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[0].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[0].Add(4, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[0].Add(6, () =>
        {
            var entity = SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[1].Add(0, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[1].Add(1f, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[1].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F));
        _seq.sequences[1].Add(3, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[1].Add(6, () => SpawnSodierAssult(_seq.listNodeAI[6], true, 1F, 0.5f));
        // The RPG drop here sits on an RPG soldier, while nodes 02 and 22 also give it to an
        // assault soldier and an RPG soldier respectively.
        _seq.sequences[1].Add(8, () =>
        {
            var entity = SpawnSodierRPG(_seq.listNodeAI[4], true, 6F);
            entity.onDead += () => SpawnItemRPG(entity.transform.position);
        });
        // Sequence 2 runs to 13 and cycles robots through points 0 to 3, with RPG soldiers on
        // points 4 and 5.
        _seq.sequences[2].Add(0, () => SpawnSodierSniper(_seq.listNodeAI[7], true, 3F));
        _seq.sequences[2].Add(1, () => SpawnSodierAssult(_seq.listNodeAI[5], true, 1F, 0.5f));
        _seq.sequences[2].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[2].Add(6, () => SpawnSodierRPG(_seq.listNodeAI[4], true, 6F));
        _seq.sequences[2].Add(6.5f, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[2].Add(9.5f, () => SpawnSodierRPG(_seq.listNodeAI[5], true, 6F));
        _seq.sequences[2].Add(12, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[2].Add(13, () => SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Sequence 0 is three assault soldiers and a sphere. Sequence 1 is three drop carriers in one
    /// unit of time, and sequence 2 is the longest run, reaching time 22. Point 8 is used, so nine
    /// points are needed.
    /// </summary>
    private void InitializeNode18(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(3);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5f));
        _seq.sequences[0].Add(1.5f, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1f, 0.5f));
        _seq.sequences[0].Add(3, () => SpawnSodierAssult(_seq.listNodeAI[4], true, 1f, 0.5f));
        _seq.sequences[0].Add(5, () => SpawnSodierSphere(_seq.listNodeAI[6], true, 1f));
        // Three enemies half a unit apart, each with its own onDead drop: assault rifle, RPG, then
        // blast gun. Each drop appears only when its own carrier dies.
        _seq.sequences[1].Add(0, () =>
        {
            var entity = SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5f);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        _seq.sequences[1].Add(0.5f, () =>
        {
            var entity = SpawnSodierRPG(_seq.listNodeAI[1], true, 6f);
            entity.onDead += () => SpawnItemRPG(entity.transform.position);
        });
        _seq.sequences[1].Add(1f, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[7], true, 1f);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[2].Add(0f, () => SpawnSodierSniper(_seq.listNodeAI[1], true, 3F));
        _seq.sequences[2].Add(1f, () => SpawnSodierAssult(_seq.listNodeAI[5], true, 1F, 0.5f));
        _seq.sequences[2].Add(2, () => SpawnSodierRPG(_seq.listNodeAI[3], true, 6F));
        _seq.sequences[2].Add(5, () => SpawnSodierSphere(_seq.listNodeAI[7], true, 1F));
        _seq.sequences[2].Add(10, () => SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5f));
        _seq.sequences[2].Add(13, () => SpawnSodierSniper(_seq.listNodeAI[5], true, 3F));
        _seq.sequences[2].Add(16, () => SpawnSodierSphere(_seq.listNodeAI[6], true, 1f));
        _seq.sequences[2].Add(19, () => SpawnSodierRPG(_seq.listNodeAI[4], true, 6F));
        _seq.sequences[2].Add(22, () => SpawnSodierSphere(_seq.listNodeAI[8], true, 1F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Robots and spheres only. Sequence 2 is one sphere carrying the machine-gun drop, and
    /// sequence 4 takes the machine gun back like node 16 does. Points 0 to 6 are used.
    /// </summary>
    private void InitializeNode20(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(5);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[0].Add(1.5f, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[0].Add(4, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[0].Add(6, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[0].Add(8, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[1].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[6], true, 1f));
        _seq.sequences[1].Add(1, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[1].Add(4.5f, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[1].Add(5.5f, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[1].Add(9.5f, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[1].Add(11, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[2].Add(0, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[4], true, 1f);
            entity.onDead += () => SpawnItemMachineGun(entity.transform.position);
        });
        _seq.sequences[3].Add(0, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        _seq.sequences[3].Add(1.5f, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[3].Add(3, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[3].Add(4, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[3].Add(5.5f, () => SpawnSodierSphere(_seq.listNodeAI[3], true, 1F));
        _seq.sequences[3].Add(7, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[3].Add(8, () => SpawnSodierSphere(_seq.listNodeAI[6], true, 1F));
        // Same weapon check as node 16. Only the machine gun is swapped back to the pistol.
        _seq.sequences[4].Add(0, () =>
        {
            var playerWeapon = GameplayManager.Instance.player.playerWeapon;
            if (playerWeapon.currentWeapon == playerWeapon.MachineGun.weapon)
                playerWeapon.SetWeapon(playerWeapon.Pistol.weapon);
        });
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Four sequences, with snipers on listNodeAI[9] and [10], so eleven points are needed. Drops
    /// come from a sphere in sequence 0 (blast gun), a sphere in sequence 1 (assault rifle) and an
    /// RPG soldier in sequence 2 (RPG).
    /// </summary>
    private void InitializeNode22(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(4);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[0].Add(4, () => SpawnSodierAssult(_seq.listNodeAI[7], true, 1F, 0.5f));
        _seq.sequences[0].Add(4.5f, () => SpawnSodierAssult(_seq.listNodeAI[8], true, 1F, 0.5f));
        _seq.sequences[0].Add(7, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[6], true, 1F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        // Sequence 0 closes with two snipers on points 10 and 9, which sequence 3 reuses in the
        // reverse order.
        _seq.sequences[0].Add(11, () => SpawnSodierSniper(_seq.listNodeAI[10], true, 3F));
        _seq.sequences[0].Add(12, () => SpawnSodierSniper(_seq.listNodeAI[9], true, 3F));
        _seq.sequences[1].Add(0, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[1].Add(0.5f, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[1].Add(4, () =>
        {
            var entity = SpawnSodierSphere(_seq.listNodeAI[5], true, 1F);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        _seq.sequences[2].Add(0, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[2].Add(2, () => SpawnSodierAssult(_seq.listNodeAI[8], true, 1F, 0.5f));
        _seq.sequences[2].Add(4, () => SpawnSodierSphere(_seq.listNodeAI[6], true, 1F));
        _seq.sequences[2].Add(7, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[2].Add(10, () => SpawnSodierSphere(_seq.listNodeAI[4], true, 1F));
        _seq.sequences[2].Add(13, () =>
        {
            var entity = SpawnSodierRPG(_seq.listNodeAI[7], true, 6F);
            entity.onDead += () => SpawnItemRPG(entity.transform.position);
        });
        _seq.sequences[3].Add(0, () => SpawnSodierSniper(_seq.listNodeAI[10], true, 3F));
        _seq.sequences[3].Add(1, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[3].Add(3, () => SpawnSodierSniper(_seq.listNodeAI[9], true, 3F));
        _seq.sequences[3].Add(6, () => SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F));
        _seq.sequences[3].Add(8, () => SpawnSodierSphere(_seq.listNodeAI[5], true, 1F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Four sequences of robots and RPG soldiers. A robot drops the assault rifle at 6 in sequence
    /// 0, and sequence 2 is a single robot carrying the blast gun. Points 0 to 7 are used.
    /// </summary>
    private void InitializeNode24(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(4);
        _seq.sequences[0].Add(0.5f, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[0].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[0].Add(4, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[0].Add(6, () =>
        {
            var entity = SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        // Two RPG soldiers share time 0 on points 6 and 7.
        _seq.sequences[1].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[6], true, 6F));
        _seq.sequences[1].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[7], true, 6F));
        _seq.sequences[1].Add(1, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[1].Add(2.5f, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[1].Add(4, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[1].Add(6, () => SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F));
        _seq.sequences[2].Add(0f, () =>
        {
            var entity = SpawnSodierRobot(_seq.listNodeAI[4], true, 4F, 2F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[3].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[5], true, 6F));
        _seq.sequences[3].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[6], true, 6F));
        _seq.sequences[3].Add(1, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[3].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        // Added after the entry at 2, so sequence 3 is built out of time order (0, 0, 1, 2, 1, 1,
        // 4, 5). Only the SortSequence call at the end can reorder it.
        _seq.sequences[3].Add(1, () => SpawnSodierRPG(_seq.listNodeAI[7], true, 6F));
        _seq.sequences[3].Add(1, () => SpawnSodierRPG(_seq.listNodeAI[4], true, 6F));
        _seq.sequences[3].Add(4, () => SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F));
        _seq.sequences[3].Add(5, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Eight sequences with points up to listNodeAI[11], so twelve AI points are needed. Drops are
    /// a blast gun in sequence 0, an assault rifle in sequence 2 and a machine gun in sequence 5,
    /// and sequence 7 then takes the machine gun back. Sequences 4 and 6 are also added out of time
    /// order.
    /// </summary>
    private void InitializeNode25(StageSequence _seq)
    {
        // Eight slots, because indices 0 to 7 are filled below.
        _seq.sequences = SetupSequence(8);
        _seq.sequences[0].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[5], true, 6F));
        _seq.sequences[0].Add(0, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[0].Add(1, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[0].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[0].Add(3, () => SpawnSodierRPG(_seq.listNodeAI[4], true, 6F));
        _seq.sequences[0].Add(5, () =>
        {
            var entity = SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[1].Add(0, () => SpawnSodierSniper(_seq.listNodeAI[10], true, 3F));
        _seq.sequences[1].Add(1, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[1].Add(4, () => SpawnSodierSniper(_seq.listNodeAI[11], true, 3F));
        _seq.sequences[1].Add(5, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[2].Add(0, () =>
        {
            var entity = SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        // Three spawns share time 0 here: two RPG soldiers and a robot.
        _seq.sequences[3].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[9], true, 6F));
        _seq.sequences[3].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[8], true, 6F));
        _seq.sequences[3].Add(0, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[3].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[3].Add(6, () => SpawnSodierSniper(_seq.listNodeAI[11], true, 3F));
        _seq.sequences[3].Add(9, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[3].Add(11, () => SpawnSodierSniper(_seq.listNodeAI[10], true, 3F));
        _seq.sequences[3].Add(13, () => SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F));
        _seq.sequences[4].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[6], true, 6F));
        _seq.sequences[4].Add(1, () => SpawnSodierRPG(_seq.listNodeAI[7], true, 6F));
        _seq.sequences[4].Add(4, () => SpawnSodierRPG(_seq.listNodeAI[8], true, 6F));
        _seq.sequences[4].Add(5, () => SpawnSodierRPG(_seq.listNodeAI[9], true, 6F));
        // The entries at 2 and 3 come after those at 4 and 5, so sequence 4 is out of order until
        // the sort at the end.
        _seq.sequences[4].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[4].Add(3, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[4].Add(6, () => SpawnSodierSniper(_seq.listNodeAI[11], true, 3F));
        _seq.sequences[4].Add(9, () => SpawnSodierSniper(_seq.listNodeAI[10], true, 3F));
        // The machine-gun source for this node; it is the only entry in sequence 5.
        _seq.sequences[5].Add(0, () =>
        {
            var entity = SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F);
            entity.onDead += () => SpawnItemMachineGun(entity.transform.position);
        });
        _seq.sequences[6].Add(0, () => SpawnSodierRPG(_seq.listNodeAI[6], true, 6F));
        _seq.sequences[6].Add(0.5f, () => SpawnSodierRPG(_seq.listNodeAI[8], true, 6F));
        // Two entries at time 0 come after the one at 0.5, another place where the build order
        // differs from the time order.
        _seq.sequences[6].Add(0, () => SpawnSodierRobot(_seq.listNodeAI[0], true, 4F, 2F));
        _seq.sequences[6].Add(0, () => SpawnSodierRobot(_seq.listNodeAI[1], true, 4F, 2F));
        _seq.sequences[6].Add(1, () => SpawnSodierRobot(_seq.listNodeAI[4], true, 4F, 2F));
        _seq.sequences[6].Add(2, () => SpawnSodierRobot(_seq.listNodeAI[5], true, 4F, 2F));
        _seq.sequences[6].Add(3.5f, () => SpawnSodierSniper(_seq.listNodeAI[11], true, 3F));
        _seq.sequences[6].Add(5, () => SpawnSodierRobot(_seq.listNodeAI[3], true, 4F, 2F));
        _seq.sequences[6].Add(6, () => SpawnSodierRobot(_seq.listNodeAI[2], true, 4F, 2F));
        _seq.sequences[6].Add(7, () => SpawnSodierSniper(_seq.listNodeAI[10], true, 3F));
        // Same machine-gun-to-pistol check as nodes 16 and 20, placed in the last slot of this
        // node.
        _seq.sequences[7].Add(0, () =>
        {
            var playerWeapon = GameplayManager.Instance.player.playerWeapon;
            if (playerWeapon.currentWeapon == playerWeapon.MachineGun.weapon)
                playerWeapon.SetWeapon(playerWeapon.Pistol.weapon);
        });
        SortSequence(_seq.sequences);
    }



    /// <summary>
    /// Builds node 26 as one Sequence with two entries: a warning at 0.5 and the boss at 6. Of this
    /// node's AI points, only listNodeAI[0] is read.
    /// </summary>
    public void InitializeNodeBoss(StageSequence _seq)
    {
        // Creates the one-slot array and its Sequence directly instead of through SetupSequence.
        _seq.sequences = new Sequence[1];
        _seq.sequences[0] = new Sequence();
        _seq.sequences[0].Add(0.5f, () => GameplayManager.Instance.WarningAppear());
        _seq.sequences[0].Add(6, () =>
        {
            // BossAppear is called before the boss object is created.
            GameplayManager.Instance.BossAppear();
            // mgr must hold at least three customEntity entries (the boss prefab, then the objects
            // read for the decoy and napalm components) and two customPosition entries.
            var mgr = CacheBehaviourInstance<StageCustomEntity>.Instance;
            // A new boss object is created each time this action runs. Both onDead and
            // onSequenceRestart end by destroying it.
            var entity = UnityEngine.Object.Instantiate(mgr.customEntity[0]).GetComponent<EntityBossDroneHelicop>();
            // The health display is given the entity before any callback is set and before Spawn
            // runs.
            CacheBehaviourInstance<VRGameplayBossHealthEffect>.Instance.SetListener(entity);
            // Plain assignment, unlike the += used for item drops elsewhere, so any handler
            // already on the delegate is replaced. The object is activated first, then shown on
            // the health display and registered with the stage event and bullet time, two
            // registrations that both later callbacks undo.
            entity.onSpawn = () =>
            {
                entity.gameObject.SetActive(true);
                CacheBehaviourInstance<VRGameplayBossHealthEffect>.Instance.Show();
                GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.AddTimeScaleObject(entity);
            };
            // Hides the boss display and health bar, clears the stage and removes the stage-event
            // and bullet-time registrations. It then deactivates the object, updates the score,
            // adds one kill to the streak and destroys it. OnScoreUpdate runs after
            // SetActive(false) but before Destroy is requested.
            entity.onDead = () =>
            {
                GameplayManager.Instance.BossDisappear();
                CacheBehaviourInstance<VRGameplayBossHealthEffect>.Instance.Hide();
                GameplayManager.Instance.StageClear();
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                entity.OnScoreUpdate();
                GameplayManager.Instance.gameplayStat.AddKillStreak(1);
                UnityEngine.Object.Destroy(entity.gameObject);
            };
            // Only removes the two registrations, deactivates the boss and destroys it. There is
            // no stage clear, score, kill streak, BossDisappear or health-bar Hide on this path.
            entity.onSequenceRestart = () =>
            {
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(entity.gameObject);
            };
            // All three callbacks are assigned before Set, SetAIValue, InitializeAI and Spawn run
            // in that order, so any of them that these calls trigger is already in place.
            entity.Set(_seq.listNodeAI[0], GameplayManager.Instance.player);
            // Only the components are read from customEntity[1] and [2]; these objects are not
            // instantiated here.
            entity.SetAIValue(mgr.customEntity[1].GetComponent<EntityDecoy>(),
                mgr.customEntity[2].GetComponent<EntityNaplamBomb>(),
                mgr.customPosition[0], mgr.customPosition[1], GameplayManager.Instance.bulletTime);
            entity.InitializeAI();
            entity.Spawn();
        });
        // Sorts the single Sequence directly. Its two entries are already added in time order, 0.5
        // then 6.
        _seq.sequences[0].Sort();
    }
}
