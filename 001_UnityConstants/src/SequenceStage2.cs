/*
 * Builds the timed spawn script for each of the 32 nodes of a stage. Initialize passes each entry
 * of the stage manager's stageSequences to one builder method. Each builder fills that node's
 * sequences array with entries added through Sequence.Add, and each entry carries a float value, a
 * delegate and a false flag. Most builders size the array with SetupSequence, add enemy spawns at
 * positions taken from the node's listNodeAI, attach item drops through a soldier's onDead, and
 * call SortSequence last. The boss builder creates its single Sequence directly and calls Sort on
 * it. The minionCount field is the only state kept between calls, and only the boss node reads or
 * writes it.
 */
using System;
using UnityEngine;
using TalteBex;

/// <summary>
/// Derives from SequenceData. The unqualified helpers used here (SetupSequence, SortSequence,
/// InitializeNodeBlank and the Spawn methods) must therefore be members of that base class or its
/// ancestors. Initialize overrides its entry point.
/// </summary>
public class SequenceStage2 : SequenceData
{
    #region Components
    /// <summary>
    /// Tracks boss minions created by the boss AI callback. It is raised before each such spawn,
    /// lowered in that minion's onDead handler, and reset to 0 when the boss entry fires. The
    /// callback spawns only while the count is 0, so between resets it never has more than one of
    /// its own minions alive.
    /// </summary>
    private int minionCount;
    #endregion

    /// <summary>
    /// Does nothing. Every node is configured later by Initialize, so a new instance holds no
    /// sequence data until that call.
    /// </summary>
    public SequenceStage2()
    {
    }

    /// <summary>
    /// Configures nodes 0 through 31 of stageSequences strictly by index, so that collection needs
    /// at least 32 entries. The trailing numbered comments on each call repeat that index.
    /// </summary>
    public override void Initialize(StageManager _stageManager)
    {
        // Twelve nodes go to InitializeNodeBlank: 0, 4, 6, 7, 10, 13, 18, 20, 22, 26, 30 and 31.
        // Each of the other twenty indices has its own builder below.
        InitializeNodeBlank(_stageManager.stageSequences[0]);                   //// 00
        InitializeNode01(_stageManager.stageSequences[1]);                      //// 01
        InitializeNode02(_stageManager.stageSequences[2]);                      //// 02
        InitializeNode03(_stageManager.stageSequences[3]);                      //// 03
        InitializeNodeBlank(_stageManager.stageSequences[4]);                   //// 04
        InitializeNode05(_stageManager.stageSequences[5]);                      //// 05
        InitializeNodeBlank(_stageManager.stageSequences[6]);                   //// 06
        InitializeNodeBlank(_stageManager.stageSequences[7]);                   //// 07
        InitializeNode8(_stageManager.stageSequences[8]);                       //// 08
        InitializeNode9(_stageManager.stageSequences[9]);                       //// 09
        InitializeNodeBlank(_stageManager.stageSequences[10]);                  //// 10
        InitializeNode11(_stageManager.stageSequences[11]);                     //// 11
        InitializeNode12(_stageManager.stageSequences[12]);                     //// 12
        InitializeNodeBlank(_stageManager.stageSequences[13]);                  //// 13
        InitializeNode14(_stageManager.stageSequences[14]);                     //// 14
        // Node 15 is the boss node. It is the only builder that skips SetupSequence and the only
        // one that touches minionCount.
        InitializeNodeBossTank(_stageManager.stageSequences[15]);               //// 15
        InitializeNode16(_stageManager.stageSequences[16]);                     //// 16
        InitializeNode17(_stageManager.stageSequences[17]);                     //// 17
        InitializeNodeBlank(_stageManager.stageSequences[18]);                  //// 18
        InitializeNode19(_stageManager.stageSequences[19]);                     //// 19
        InitializeNodeBlank(_stageManager.stageSequences[20]);                  //// 20
        InitializeNode21(_stageManager.stageSequences[21]);                     //// 21
        InitializeNodeBlank(_stageManager.stageSequences[22]);                  //// 22
        InitializeNode23(_stageManager.stageSequences[23]);                 //// 23
        InitializeNode24(_stageManager.stageSequences[24]);                     //// 24
        InitializeNode25(_stageManager.stageSequences[25]);                     //// 25
        InitializeNodeBlank(_stageManager.stageSequences[26]);                  //// 26
        InitializeNode27(_stageManager.stageSequences[27]);                     //// 27
        InitializeNode28(_stageManager.stageSequences[28]);                     //// 28
        InitializeNode29(_stageManager.stageSequences[29]);                     //// 29
        InitializeNodeBlank(_stageManager.stageSequences[30]);                  //// 30
        InitializeNodeBlank(_stageManager.stageSequences[31]);                  //// 31
    }

    /// <summary>
    /// Main - 01
    /// </summary>
	private void InitializeNode01(StageSequence _seq)
    {
        // The blocks below write to indices 0 through 3 of the returned array, so SetupSequence(4)
        // must yield at least four sequences. Each comment-marked action fills its own index.
        _seq.sequences = SetupSequence(4);
        // action 1
        _seq.sequences[0].Add(0.5f, delegate
        {
            // The two entries of action 1 are 1.5 apart in their first argument: listNodeAI[4] at
            // 0.5 and listNodeAI[5] at 2.0.
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[0].Add(2.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0.0f, delegate
        {
            // The returned soldier is kept in a local so the handler below can read its position
            // later.
            var soldier = SpawnSodierAssult(_seq.listNodeAI[6]);
            // The handler captures this local, so the rifle drops wherever the soldier stands when
            // onDead fires, not at the spawn node. Using += adds to whatever handlers onDead
            // already holds instead of replacing them.
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        // action 4
        _seq.sequences[3].Add(0f, delegate
        {
            // Action 4 reuses listNodeAI[6], the point action 2 spawned at. The highest index in
            // this node is 7, so its listNodeAI needs at least eight entries.
            SpawnSodierSniper(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[3].Add(4f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[7]);
        }, false);
        // Called once, after every Add in this builder. Each SetupSequence-based builder below
        // ends the same way.
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Sniper - 02
    /// </summary>
    private void InitializeNode02(StageSequence _seq)
    {
        // The single entry spawns no enemy. It places an RPG pickup at a fixed world position, so
        // this node never reads listNodeAI.
        _seq.sequences = SetupSequence(1);
        _seq.sequences[0].Add(0.0f, delegate
        {
            SpawnItemRPG(new Vector3(27.5f, 0.5f, 73.0f));
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 03
    /// </summary>
    private void InitializeNode03(StageSequence _seq)
    {
        // Two actions. Action 2 mixes snipers and assault soldiers across values 0 to 9.
        _seq.sequences = SetupSequence(2);
        // action 1
        _seq.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[0].Add(2.5f, delegate
        {
            // listNodeAI[4] is used twice in this node: here in action 1, with a rifle drop, and
            // again at value 6 in action 2, with none.
            var soldier = SpawnSodierAssult(_seq.listNodeAI[4]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            // Action 2 opens and closes with snipers, at listNodeAI 5 for value 0 and listNodeAI 2
            // for value 9. The two assault soldiers come between them at values 2 and 6.
            SpawnSodierSniper(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[1].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[1].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[1].Add(9f, delegate
        {
            // This sniper reuses the point of action 1's first assault spawn.
            SpawnSodierSniper(_seq.listNodeAI[2]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Builds node 5 with three actions. Action 1 combines a fixed-position rifle pickup with two
    /// assault soldiers, and the second soldier drops an RPG.
    /// </summary>
    private void InitializeNode05(StageSequence _seq)
    {
        _seq.sequences = SetupSequence(3);
        // This entry and the next both carry 0.5, so the value alone does not order them against
        // each other. The rifle is placed at fixed coordinates rather than at a listNodeAI point.
        _seq.sequences[0].Add(0.5f, delegate
        {
            SpawnItemAssultRifle(new Vector3(142.5f, 0.5f, 110.5f));
        }, false);
        _seq.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[0].Add(2.6f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[1]);
            // The handler captures this soldier, so the RPG pickup appears where it dies.
            soldier.onDead += delegate
            {
                SpawnItemRPG(soldier.transform.position);
            };
        }, false);
        // Actions 2 and 3 both spawn at listNodeAI 2, 3 and 4 in steps of 0.25. Action 3 adds a
        // fourth spawn at listNodeAI[1] with value 0.75, so it ends 0.25 later than action 2.
        _seq.sequences[1].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[1].Add(0.25f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[1].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[2].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(0.25f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[2].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[2].Add(0.75f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 08
    /// </summary>
    private void InitializeNode8(StageSequence _seq)
    {
        // Three actions. Two soldiers drop rifles: the one at listNodeAI[6] in action 1 and the
        // one at listNodeAI[2] that opens action 3.
        _seq.sequences = SetupSequence(3);
        _seq.sequences[0].Add(0.5f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[6]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        // Action 2 spawns six assault soldiers at values 0, 2, 4, 6, 8 and 10, at listNodeAI 4, 3,
        // 5, 2, 6 and 7 in that order.
        _seq.sequences[1].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[1].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[1].Add(4f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[1].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[1].Add(8f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[1].Add(10f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[7]);
        }, false);
        // Action 3 spawns eight soldiers and uses each listNodeAI index from 0 to 7 exactly once:
        // 2, 5, 0, 4, 3, 1, 7 and 6.
        _seq.sequences[2].Add(0f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[2]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        // This entry shares value 0 with the rifle dropper above. After it, the values rise as 1,
        // 7, 9, 10, 14 and 15.
        _seq.sequences[2].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[2].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[2].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[2].Add(9f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[2].Add(10f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[2].Add(14f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[2].Add(15f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 09
    /// </summary>
    private void InitializeNode9(StageSequence _seq)
    {
        // Five actions. Four spawn waves are followed by a fifth action that spawns nothing and
        // takes the machine gun back from the player.
        _seq.sequences = SetupSequence(5);
        _seq.sequences[0].Add(0.5f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[7]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        // Action 2 repeats node 8's pattern of six values from 0 to 10 in steps of 2, over a
        // different order of points: 4, 6, 3, 5, 7 and 2.
        _seq.sequences[1].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[1].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[1].Add(4f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[1].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[1].Add(8f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[1].Add(10f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        // Action 3 opens with three spawns between values 0 and 1.5, then spaces the rest at 6, 8
        // and 10.
        _seq.sequences[2].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[2].Add(1.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[2].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[2].Add(8f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[2].Add(10f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[3]);
            soldier.onDead += delegate
            {
                // This is the only drop in this node that is not a rifle. Its WeaponStat is built
                // from 15.0, 110 and 0.
                SpawnItemMachineGun(soldier.transform.position, new WeaponStat(15.0f, 110, 0));
            };
        }, false);
        // Action 4 spawns eight soldiers between values 0 and 7 and, like node 8's action 3, uses
        // every listNodeAI index from 0 to 7 once.
        _seq.sequences[3].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[3].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[3].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[3].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[3].Add(3.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[3].Add(4f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[3].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[3].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[4].Add(0f, delegate
        {
            // Reads the player through the GameplayManager singleton at the moment the entry
            // fires, not when the node is built.
            var player = GameplayManager.Instance.player;
            var weapon = player.playerWeapon;
            // Swaps to the pistol only if the current weapon is the machine gun. A rifle or any
            // other held weapon is left alone, and holding the pistol already makes this a no-op.
            if (weapon.currentWeapon == weapon.MachineGun.weapon)
            {
                weapon.SetWeapon(weapon.Pistol.weapon);
            }
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 11
    /// </summary>
	private void InitializeNode11(StageSequence _seq)
    {
        // Three actions of assault soldiers only, on listNodeAI indices 0 to 5.
        _seq.sequences = SetupSequence(3);
        // action 1
        _seq.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[0].Add(1.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[0].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            // Action 2 ends at value 6 with the one soldier in this node that drops an item.
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[1].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[1].Add(6f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[2]);
            soldier.onDead += delegate
            {
                // Across the builders in index order, this is the first blast gun drop.
                SpawnItemBlastGun(soldier.transform.position);
            };
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            // Action 3 spawns five soldiers at values 0, 2, 4, 7 and 9. It visits listNodeAI 1, 0,
            // 5, 4 and 3, leaving out 2.
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[2].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[2].Add(4f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[2].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[2].Add(9f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 12
    /// </summary>
	private void InitializeNode12(StageSequence _seq)
    {
        // Two long actions. Action 1 runs from value 0 to 13 with six soldiers after its pickups.
        // Action 2 runs from 0 to 17 with eight spawns, two of them snipers.
        _seq.sequences = SetupSequence(2);
        // action 1
        _seq.sequences[0].Add(0f, delegate
        {
            // Both rifle pickups share y -5.79 and z 269.81 and differ only in x, 75.6 against
            // 49.52. Their value 0 places them ahead of every soldier in action 1.
            SpawnItemAssultRifle(new Vector3(75.6f, -5.79f, 269.81f));
            SpawnItemAssultRifle(new Vector3(49.52f, -5.79f, 269.81f));
        }, false);
        _seq.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[0].Add(2.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[0].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[0].Add(8f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[0].Add(11f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[0].Add(13f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[1].Add(1f, delegate
        {
            // listNodeAI[8] is the highest index in this node, so its list needs at least nine
            // entries.
            SpawnSodierSniper(_seq.listNodeAI[8]);
        }, false);
        _seq.sequences[1].Add(3f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[1].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[1].Add(9f, delegate
        {
            // The second sniper uses listNodeAI[7], so in action 2 snipers appear only at points 7
            // and 8.
            SpawnSodierSniper(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[1].Add(12f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[1].Add(14f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[1].Add(17f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 14
    /// </summary>
	private void InitializeNode14(StageSequence _seq)
    {
        // Five actions. Action 5 reaches listNodeAI[11], so this node's list needs at least twelve
        // entries, the most of any builder.
        _seq.sequences = SetupSequence(5);
        // action 1
        _seq.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[0].Add(3f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[0].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[0].Add(9f, delegate
        {
            // Action 1 ends at value 9 with a soldier at listNodeAI[1] that drops a rifle.
            var soldier = SpawnSodierAssult(_seq.listNodeAI[1]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            // Action 2 reaches listNodeAI[9] at value 6 and ends at 9 on point 7.
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[1].Add(3f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[1].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[9]);
        }, false);
        _seq.sequences[1].Add(9f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[7]);
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            // Every sniper in this node stands at listNodeAI 2 or 3. That happens twice in action
            // 3 and twice in action 5.
            SpawnSodierSniper(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[8]);
        }, false);
        _seq.sequences[2].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[2].Add(9f, delegate
        {
            // The object returned by SpawnSodierSniper exposes onDead as well, so a sniper can
            // carry a drop the same way. This one drops a blast gun.
            var soldier = SpawnSodierSniper(_seq.listNodeAI[3]);
            soldier.onDead += delegate
            {
                SpawnItemBlastGun(soldier.transform.position);
            };
        }, false);
        // action 4
        _seq.sequences[3].Add(0f, delegate
        {
            // Action 4 spawns at listNodeAI 4, 5, 6 and 7 every 2 from value 0 to 6, then adds two
            // rifle droppers.
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[3].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[3].Add(4f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[3].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[3].Add(9f, delegate
        {
            // This rifle dropper, at value 9, is followed one step later by another at
            // listNodeAI[1].
            var soldier = SpawnSodierAssult(_seq.listNodeAI[0]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        _seq.sequences[3].Add(10f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[1]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        // action 5
        _seq.sequences[4].Add(0f, delegate
        {
            // Action 5 has eight spawns over values 0 to 17. Its entries at 16 and 17 are the
            // node's only uses of listNodeAI 11 and 10.
            SpawnSodierAssult(_seq.listNodeAI[8]);
        }, false);
        _seq.sequences[4].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[9]);
        }, false);
        _seq.sequences[4].Add(5f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[4].Add(8f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[4].Add(9f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[4].Add(12f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[4].Add(16f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[11]);
        }, false);
        _seq.sequences[4].Add(17f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[10]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 16
    /// </summary>
	private void InitializeNode16(StageSequence _seq)
    {
        // Four actions of assault soldiers only, on listNodeAI 0 to 4.
        _seq.sequences = SetupSequence(4);
        // action 1
        _seq.sequences[0].Add(.5f, delegate
        {
            // Action 1 is a single soldier at value 0.5 that drops a rifle.
            var soldier = SpawnSodierAssult(_seq.listNodeAI[0]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[1].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[1].Add(4f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            // Action 3 spawns five soldiers at 0, 2, 4, 5.5 and 7, walking the points down from 3
            // and 4 to 2, 1 and 0.
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[2].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[2].Add(4f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(5.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[2].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        // action 4
        _seq.sequences[3].Add(0f, delegate
        {
            // Action 4 spaces five spawns evenly by 1.5, at 0, 1.5, 3, 4.5 and 6.
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[3].Add(1.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[3].Add(3f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[3].Add(4.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[3].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 17
    /// </summary>
    private void InitializeNode17(StageSequence _seq)
    {
        // Four actions mixing assault soldiers with RPG soldiers. The RPG soldiers stand at
        // listNodeAI 5 and 6, the assault soldiers at 0 to 4.
        _seq.sequences = SetupSequence(4);
        // action 1
        _seq.sequences[0].Add(.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[0].Add(1f, delegate
        {
            // The SpawnSodierRPG helper is called here with one argument. The boss node also
            // passes false.
            SpawnSodierRPG(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[0].Add(4f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            // Both rifle droppers in this node use listNodeAI[4]: value 0 in action 2 and value 8
            // in action 4.
            var soldier = SpawnSodierAssult(_seq.listNodeAI[4]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        _seq.sequences[1].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[2].Add(1f, delegate
        {
            // listNodeAI[6] is used only by this RPG soldier, so this node's list needs at least
            // seven entries.
            SpawnSodierRPG(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[2].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[2].Add(8f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        // action 4
        _seq.sequences[3].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[3].Add(3f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[3].Add(5f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[3].Add(8f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[4]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 19
    /// </summary>
    private void InitializeNode19(StageSequence _seq)
    {
        // Four actions on listNodeAI 0 to 5. Two soldiers drop items: a rifle from an assault
        // soldier and an RPG from an RPG soldier.
        _seq.sequences = SetupSequence(4);
        // action 1
        _seq.sequences[0].Add(.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[0].Add(3f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[0].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            // Action 2 holds only RPG soldiers, at listNodeAI 5 and 4. In action 4 the same two
            // points spawn assault soldiers instead.
            SpawnSodierRPG(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[1].Add(4f, delegate
        {
            // This RPG soldier drops an RPG pickup. The one at value 0 drops nothing.
            var soldier = SpawnSodierRPG(_seq.listNodeAI[4]);
            soldier.onDead += delegate
            {
                SpawnItemRPG(soldier.transform.position);
            };
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            // Action 3 opens with the rifle dropper, then spawns at 2, 5 and 7 on points 0, 2 and
            // 3.
            var soldier = SpawnSodierAssult(_seq.listNodeAI[1]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        _seq.sequences[2].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[2].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        // action 4
        _seq.sequences[3].Add(0f, delegate
        {
            // Action 4 spawns five assault soldiers at 0, 2, 5, 7 and 9.
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[3].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[3].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[3].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[3].Add(9f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[4]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 21
    /// </summary>
    private void InitializeNode21(StageSequence _seq)
    {
        // Seven of this node's seventeen spawns are snipers, all at listNodeAI 4 to 7. The assault
        // soldiers use only 0 to 3. Nothing in this node drops an item.
        _seq.sequences = SetupSequence(4);
        // action 1
        _seq.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[0].Add(3f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[0].Add(6f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[6]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            // Action 2 alternates sniper and assault spawns at values 0, 2, 5 and 7.
            SpawnSodierSniper(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[1].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[1].Add(5f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[1].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            // Action 3 ends at value 11, the latest entry in this node.
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[2].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(5f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[2].Add(8f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[2].Add(11f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        // action 4
        _seq.sequences[3].Add(0f, delegate
        {
            // Action 4 again alternates types, with snipers at values 1 and 8 on points 4 and 7.
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[3].Add(1f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[3].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[3].Add(8f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[7]);
        }, false);
        _seq.sequences[3].Add(10f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 23
    /// </summary>
    private void InitializeNode23(StageSequence _seq)
    {
        // Only SpawnSodierSphere spawns here, on listNodeAI 0 to 3. The node ends with the same
        // machine-gun-to-pistol swap as node 9.
        _seq.sequences = SetupSequence(5);
        _seq.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierSphere(_seq.listNodeAI[0]);
        }, false);
        // Action 2 uses listNodeAI[1] twice, at values 0 and 8.
        _seq.sequences[1].Add(0f, delegate
        {
            SpawnSodierSphere(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[1].Add(3f, delegate
        {
            SpawnSodierSphere(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[1].Add(8f, delegate
        {
            // Only this second spawn at listNodeAI[1] drops a machine gun. Its WeaponStat is built
            // from 15.0, 100 and 0.
            var soldier = SpawnSodierSphere(_seq.listNodeAI[1]);
            soldier.onDead += delegate
            {
                SpawnItemMachineGun(soldier.transform.position, new WeaponStat(15.0f, 100, 0));
            };
        }, false);
        // Action 3 uses all four points once, at values 0, 3, 5 and 8.
        _seq.sequences[2].Add(0f, delegate
        {
            SpawnSodierSphere(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[2].Add(3f, delegate
        {
            SpawnSodierSphere(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(5f, delegate
        {
            SpawnSodierSphere(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[2].Add(8f, delegate
        {
            SpawnSodierSphere(_seq.listNodeAI[3]);
        }, false);
        // Action 4 holds just two spawns, at points 2 and 3, one step apart.
        _seq.sequences[3].Add(0f, delegate
        {
            SpawnSodierSphere(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[3].Add(1f, delegate
        {
            SpawnSodierSphere(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[4].Add(0f, delegate
        {
            // Action 5 spawns nothing. It checks the player's weapon once, at value 0 of its own
            // sequence.
            var player = GameplayManager.Instance.player;
            var weapon = player.playerWeapon;
            if (weapon.currentWeapon == weapon.MachineGun.weapon)
            {
                weapon.SetWeapon(weapon.Pistol.weapon);
            }
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 24
    /// </summary>
	private void InitializeNode24(StageSequence _seq)
    {
        // Three actions mixing assault and RPG soldiers on listNodeAI 0 to 5. Three soldiers drop
        // blast guns, one drops a rifle and one drops an RPG.
        _seq.sequences = SetupSequence(3);
        // action 1
        _seq.sequences[0].Add(0f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[0]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        // RPG soldiers in this node use only listNodeAI 4 and 5. Assault soldiers use 0 to 3.
        _seq.sequences[0].Add(3f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[0].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[0].Add(12f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[5]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[1].Add(4f, delegate
        {
            // The first of three blast gun droppers in this node, all of them assault soldiers.
            var soldier = SpawnSodierAssult(_seq.listNodeAI[3]);
            soldier.onDead += delegate
            {
                SpawnItemBlastGun(soldier.transform.position);
            };
        }, false);
        _seq.sequences[1].Add(5f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[1].Add(11f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        // Values 15 and 16 close action 2. The RPG soldier that drops an RPG pickup comes first.
        _seq.sequences[1].Add(15f, delegate
        {
            var soldier = SpawnSodierRPG(_seq.listNodeAI[4]);
            soldier.onDead += delegate
            {
                SpawnItemRPG(soldier.transform.position);
            };
        }, false);
        _seq.sequences[1].Add(16f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            // Action 3 has two blast gun droppers, at values 0 and 6, on listNodeAI 3 and 0.
            var soldier = SpawnSodierAssult(_seq.listNodeAI[3]);
            soldier.onDead += delegate
            {
                SpawnItemBlastGun(soldier.transform.position);
            };
        }, false);
        _seq.sequences[2].Add(2f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[2].Add(6f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[0]);
            soldier.onDead += delegate
            {
                SpawnItemBlastGun(soldier.transform.position);
            };
        }, false);
        _seq.sequences[2].Add(8f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[2].Add(13f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[2].Add(16f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 25
    /// </summary>
	private void InitializeNode25(StageSequence _seq)
    {
        // Assault soldiers only, on listNodeAI 0 to 3. Only the opening spawn of action 2 drops a
        // rifle.
        _seq.sequences = SetupSequence(3);
        // action 1
        _seq.sequences[0].Add(0.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[0].Add(1.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[0].Add(4.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[1]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        _seq.sequences[1].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[1].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[1].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            // Action 3 spawns at values 0, 1, 5 and 6 and uses each of the four points once.
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[2].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[2].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 27
    /// </summary>
    private void InitializeNode27(StageSequence _seq)
    {
        // Eight actions, the most of any builder. Snipers stand only at listNodeAI 4 to 6 and
        // assault soldiers at 0 to 3. Action 8 is the weapon swap.
        _seq.sequences = SetupSequence(8);
        // action 1
        _seq.sequences[0].Add(0.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[0].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[0].Add(2.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[0].Add(3f, delegate
        {
            // Action 1 ends with an assault soldier at listNodeAI[2] that drops an RPG.
            var soldier = SpawnSodierAssult(_seq.listNodeAI[2]);
            soldier.onDead += delegate
            {
                SpawnItemRPG(soldier.transform.position);
            };
        }, false);
        // action 2
        _seq.sequences[1].Add(0.0f, delegate
        {
            // Action 2 spawns snipers only, at listNodeAI 5, 4 and 6.
            SpawnSodierSniper(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[1].Add(3f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[1].Add(5f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[6]);
        }, false);
        // action 3
        _seq.sequences[2].Add(0.0f, delegate
        {
            // Actions 3 and 5 each hold a single sniper at listNodeAI[5] that drops an item. Here
            // the drop is an RPG.
            var soldier = SpawnSodierSniper(_seq.listNodeAI[5]);
            soldier.onDead += delegate
            {
                SpawnItemRPG(soldier.transform.position);
            };
        }, false);
        // action 4
        _seq.sequences[3].Add(1f, delegate
        {
            // Action 4 has no entry at value 0. Its first entry is at 1.
            SpawnSodierSniper(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[3].Add(4.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[3].Add(7.0f, delegate
        {
            SpawnSodierSniper(_seq.listNodeAI[6]);
        }, false);
        _seq.sequences[3].Add(9.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[3].Add(10.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        // action 5
        _seq.sequences[4].Add(0f, delegate
        {
            var soldier = SpawnSodierSniper(_seq.listNodeAI[5]);
            soldier.onDead += delegate
            {
                // The machine gun dropped here uses WeaponStat arguments 15.0, 160 and 0. Across
                // the three machine gun drops in this class, only the second argument differs:
                // 110, 100 and 160.
                SpawnItemMachineGun(soldier.transform.position, new WeaponStat(15.0f, 160, 0));
            };
        }, false);
        // action 6
        _seq.sequences[5].Add(0f, delegate
        {
            // Actions 6 and 7 each spawn at all four points 0 to 3 in quick succession. Action 6
            // uses steps of 0.5, from 0 to 1.5. Action 7 uses values 0, 0.2, 0.5 and 0.7.
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[5].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[5].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[5].Add(1.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        // action 7
        _seq.sequences[6].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[6].Add(0.2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[6].Add(0.5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[6].Add(0.7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        // action 8
        _seq.sequences[7].Add(0f, delegate
        {
            // The final action swaps the machine gun for the pistol, as in nodes 9 and 23.
            var player = GameplayManager.Instance.player;
            var weapon = player.playerWeapon;
            if (weapon.currentWeapon == weapon.MachineGun.weapon)
            {
                weapon.SetWeapon(weapon.Pistol.weapon);
            }
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 28
    /// </summary>
	private void InitializeNode28(StageSequence _seq)
    {
        // Matches node 24 entry for entry except for one: the assault soldier at listNodeAI[0]
        // with value 6 in action 3 drops nothing here.
        _seq.sequences = SetupSequence(3);
        // action 1
        _seq.sequences[0].Add(0f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[0]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        _seq.sequences[0].Add(3f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[0].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[0].Add(12f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[5]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[1].Add(4f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[3]);
            soldier.onDead += delegate
            {
                SpawnItemBlastGun(soldier.transform.position);
            };
        }, false);
        _seq.sequences[1].Add(5f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[1].Add(11f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[1].Add(15f, delegate
        {
            var soldier = SpawnSodierRPG(_seq.listNodeAI[4]);
            soldier.onDead += delegate
            {
                SpawnItemRPG(soldier.transform.position);
            };
        }, false);
        _seq.sequences[1].Add(16f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[3]);
            soldier.onDead += delegate
            {
                SpawnItemBlastGun(soldier.transform.position);
            };
        }, false);
        _seq.sequences[2].Add(2f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[4]);
        }, false);
        _seq.sequences[2].Add(6f, delegate
        {
            // This entry has no onDead handler, unlike the entry with the same value in node 24's
            // action 3.
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[2].Add(8f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[2].Add(13f, delegate
        {
            SpawnSodierRPG(_seq.listNodeAI[5]);
        }, false);
        _seq.sequences[2].Add(16f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Main - 29
    /// </summary>
	private void InitializeNode29(StageSequence _seq)
    {
        // Has the same entries as node 25: three assault-only actions on listNodeAI 0 to 3, with
        // one rifle drop at the start of action 2.
        _seq.sequences = SetupSequence(3);
        // action 1
        _seq.sequences[0].Add(0.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        _seq.sequences[0].Add(1.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[0].Add(4.0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        // action 2
        _seq.sequences[1].Add(0f, delegate
        {
            var soldier = SpawnSodierAssult(_seq.listNodeAI[1]);
            soldier.onDead += delegate
            {
                SpawnItemAssultRifle(soldier.transform.position);
            };
        }, false);
        _seq.sequences[1].Add(2f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[1].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[1].Add(7f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        // action 3
        _seq.sequences[2].Add(0f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[3]);
        }, false);
        _seq.sequences[2].Add(1f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[0]);
        }, false);
        _seq.sequences[2].Add(5f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[2]);
        }, false);
        _seq.sequences[2].Add(6f, delegate
        {
            SpawnSodierAssult(_seq.listNodeAI[1]);
        }, false);
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Boss Tank - 15
    /// </summary>
    private void InitializeNodeBossTank(StageSequence _node)
    {
        // Creates the array and its one Sequence directly instead of through SetupSequence. At the
        // end it sorts with Sequence.Sort rather than SortSequence.
        _node.sequences = new Sequence[1];
        _node.sequences[0] = new Sequence();
        // Warning
        _node.sequences[0].Add(0.5f, delegate
        {
            // The warning is its own entry at value 0.5. The boss entry carries 6, so the two are
            // 5.5 apart in value.
            GameplayManager.Instance.WarningAppear();
        }, false);
        _node.sequences[0].Add(6f, delegate
        {
            // Set minion count to 0
            minionCount = 0;
            // Everything from here runs only when this entry fires. The boss is instantiated at
            // that point, not during Initialize.
            GameplayManager.Instance.BossAppear();
            // The prefab comes from index 2 of the shared StageCustomEntity list. It must carry an
            // EntityBossTank component, or GetComponent returns null and the member assignments
            // below throw.
            var prefab = CacheBehaviourInstance<StageCustomEntity>.Instance.customEntity[2];
            var entity = GameObject.Instantiate(prefab).GetComponent<EntityBossTank>();
            // The boss health effect is linked to the entity before any callback is set and before
            // Spawn is called.
            CacheBehaviourInstance<VRGameplayBossHealthEffect>.Instance.SetListener(entity);
            // onSpawn activates the object, shows the health effect and registers the boss with
            // the stage event and bullet time. onDead and onSequenceRestart both undo those two
            // registrations.
            entity.onSpawn = delegate
            {
                entity.gameObject.SetActive(true);
                CacheBehaviourInstance<VRGameplayBossHealthEffect>.Instance.Show();
                GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.AddTimeScaleObject(entity);
            };
            // A plain assignment, unlike the soldiers' +=, so this replaces any earlier onDead
            // handler. A boss kill clears the stage, updates the score and adds one to the kill
            // streak.
            entity.onDead = delegate ()
            {
                GameplayManager.Instance.BossDisappear();
                CacheBehaviourInstance<VRGameplayBossHealthEffect>.Instance.Hide();
                GameplayManager.Instance.StageClear();
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                entity.OnScoreUpdate();
                GameplayManager.Instance.gameplayStat.AddKillStreak(1);
                // Destroy runs last so the calls above still act on a live object. Unity performs
                // the actual destruction after the current update.
                GameObject.Destroy(entity.gameObject);
            };
            // On a sequence restart the boss is removed without BossDisappear, StageClear, a score
            // update or a kill streak, and this handler does not hide the health effect.
            entity.onSequenceRestart = delegate
            {
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                GameObject.Destroy(entity.gameObject);
            };
            // The boss takes listNodeAI[0]. Indices 1 and 2 are left for the minions spawned by
            // the callback below, so this node's list needs at least three entries.
            entity.Set(_node.listNodeAI[0], GameplayManager.Instance.player);
            // The delegate handed to SetAIValue decides whether to spawn one RPG minion. When and
            // how often it runs is up to EntityBossTank.
            entity.SetAIValue(GameplayManager.Instance.bulletTime, delegate
            {
                var player = GameplayManager.Instance.player;
                var weapon = player.playerWeapon;
                // Trace: on the first call after the boss appears, minionCount is 0. If the player
                // holds the pistol, one RPG soldier spawns and the count becomes 1, so later calls
                // do nothing until that soldier's onDead brings it back to 0. Holding the RPG
                // blocks the spawn even at 0.
                if (minionCount == 0)
                {
                    if (weapon.currentWeapon != weapon.RPG.weapon)
                    {
                        // Random.Range(0f, 1f) returns a float between 0 and 1 inclusive. A value
                        // above 0.5 picks listNodeAI[1]; 0.5 or below picks listNodeAI[2]. Apart
                        // from that point, the two branches are the same.
                        if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
                        {
                            // Raised before the spawn call, so the count already shows a live
                            // minion by the time the soldier exists.
                            minionCount++;
                            var soldier = SpawnSodierRPG(_node.listNodeAI[1], false);
                            soldier.onDead += delegate
                            {
                                // Lowering the count frees the slot. The RPG pickup then lands
                                // where the minion fell, giving the player the weapon that stops
                                // further spawns while held.
                                minionCount--;
                                SpawnItemRPG(soldier.transform.position);
                            };
                        }
                        else
                        {
                            minionCount++;
                            // Same as the branch above, using the second minion point.
                            var soldier = SpawnSodierRPG(_node.listNodeAI[2], false);
                            soldier.onDead += delegate
                            {
                                minionCount--;
                                SpawnItemRPG(soldier.transform.position);
                            };
                        }
                    }
                }
            });
            // Called only after Set, SetAIValue and all three callbacks are in place, so whatever
            // InitializeAI or Spawn triggers finds them set.
            entity.InitializeAI();
            entity.Spawn();
        }, false);
        _node.sequences[0].Sort();
    }
}
