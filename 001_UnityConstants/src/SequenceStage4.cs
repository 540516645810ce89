/*
 * Builds the timed enemy schedules for thirteen stage-sequence slots of one stage. Initialize
 * passes each StageSequence from the StageManager to a builder, which fills its sequences array
 * with waves of actions, each with a time offset. Most actions spawn a soldier at a node from that
 * slot's listNodeAI, and some also hook onDead to drop a weapon pickup where the soldier fell.
 * Boss and mini-boss actions instantiate prefabs from StageCustomEntity, attach spawn, death and
 * restart callbacks tied to GameplayManager's stage events and bullet time, configure the AI, then
 * call Spawn. The tank mini-boss and its summoned minions share the minionBossTankCount field.
 */
using UnityEngine;
using System;
using TalteBex;
using TalteBex.Code;
using TalteBex.Code.Pattern;
using TalteBex.Code.Score;

public class SequenceStage4 : SequenceData
{
    /// <summary>
    /// Number of tank-summoned robot minions currently alive. The tank's spawn action resets it to
    /// 0. Each summon adds one, and each minion's onDead removes one, so the summon loop only tops
    /// the count back up to two.
    /// </summary>
    protected int minionBossTankCount;

    /// <summary>
    /// Requires stageSequences to have at least 13 entries, indexes 0 to 12. Each builder reads
    /// node indexes that only make sense for its own slot, so moving a call to another index breaks
    /// that slot's spawn positions.
    /// </summary>
    public override void Initialize(StageManager _stageManager)
    {
        // Slots 0, 4, 9, 11 and 12 get InitializeNodeBlank rather than a hand-written schedule.
        InitializeNodeBlank(_stageManager.stageSequences[0]);
        InitializeNode1(_stageManager.stageSequences[1]);
        InitializeNode2(_stageManager.stageSequences[2]);
        // Slot 3 mixes a regular wave with the sphere drone mini-boss and its escorts, all in one
        // builder.
        InitializeNode3AndBossDroneSphere(_stageManager.stageSequences[3]);
        InitializeNodeBlank(_stageManager.stageSequences[4]);
        InitializeNode5(_stageManager.stageSequences[5]);
        // Slots 6 and 7 each hold a mini-boss fight with its own two-part schedule: the fight,
        // then a wrap-up step.
        InitializeNodeMiniBossTank(_stageManager.stageSequences[6]);
        InitializeNodeMiniBossDroneHelicop(_stageManager.stageSequences[7]);
        InitializeNode8(_stageManager.stageSequences[8]);
        InitializeNodeBlank(_stageManager.stageSequences[9]);
        // Slot 10 is the stage boss. Killing it is what calls StageClear.
        InitializeNodeBoss(_stageManager.stageSequences[10]);
        InitializeNodeBlank(_stageManager.stageSequences[11]);
        InitializeNodeBlank(_stageManager.stageSequences[12]);
    }

    /// <summary>
    /// Five waves for slot 1. They use listNodeAI indexes 0 to 12, so this slot's node list needs
    /// at least 13 entries.
    /// </summary>
    protected void InitializeNode1(StageSequence _seq)
    {
        // SetupSequence gives one Sequence per wave. Each wave's Add calls give an action and its
        // time offset within that wave.
        _seq.sequences = SetupSequence(5);
        // wave 1
        _seq.sequences[0].Add(0.5f, () =>
        {
            // Across the file each soldier type is called with the same numeric arguments: assault
            // 1 and 0.5, sniper 3 and 1, RPG 6 and 1, robot 4 and 2, sphere 1.
            SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5F);
        });
        _seq.sequences[0].Add(1F, () =>
        {
            // The returned entity is kept so that a death handler can be attached.
            EntitySoldierAssault entity = SpawnSodierAssult(_seq.listNodeAI[4], true, 1F, 0.5F, true);
            // Uses += so the pickup handler is added beside any onDead handler the spawn helper
            // set. The position is read when the soldier dies, not now, so the rifle drops where
            // it fell.
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        _seq.sequences[0].Add(2F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5F);
        });
        _seq.sequences[0].Add(2.5F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5F);
        });
        _seq.sequences[0].Add(3.5F, () =>
        {
            // Some assault spawns pass an extra trailing true. The others leave that optional
            // argument at its default.
            SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5F, true);
        });
        // wave 2
        _seq.sequences[1].Add(0, () =>
        {
            // Wave 2 starts its first spawn at offset 0, with no lead-in, unlike wave 1's 0.5.
            SpawnSodierAssult(_seq.listNodeAI[4], true, 1F, 0.5F);
        });
        _seq.sequences[1].Add(0.5F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5F);
        });
        _seq.sequences[1].Add(1F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[5], true, 3F, 1F);
        });
        _seq.sequences[1].Add(6F, () =>
        {
            EntitySoldierAssault entity = SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5F, true);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        _seq.sequences[1].Add(8.5F, () =>
        {
            // The RPG delay is written as the int 6 here and as 6F elsewhere. Both convert to the
            // same float argument.
            SpawnSodierRPG(_seq.listNodeAI[7], true, 6, 1F);
        });
        _seq.sequences[1].Add(11F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[6], true, 3F, 1F);
        });
        _seq.sequences[1].Add(15F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5F, true);
        });
        _seq.sequences[1].Add(17F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[10], true, 6, 1F);
        });
        _seq.sequences[1].Add(18F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5F, true);
        });
        // wave 3
        _seq.sequences[2].Add(0, () =>
        {
            // Wave 3 is one assault soldier whose death drops a blast gun pickup.
            EntitySoldierAssault entity = SpawnSodierAssult(_seq.listNodeAI[4], true, 1F, 0.5F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        // wave 4
        _seq.sequences[3].Add(0, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[12], true, 3F, 1F);
        });
        _seq.sequences[3].Add(1F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5F);
        });
        _seq.sequences[3].Add(3F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[11], true, 6, 1F);
        });
        _seq.sequences[3].Add(5F, () =>
        {
            EntitySoldierAssault entity = SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        // wave 5
        _seq.sequences[4].Add(0, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[8], true, 3F, 1F);
        });
        _seq.sequences[4].Add(1F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[9], true, 1F, 0.5F);
        });
        _seq.sequences[4].Add(2F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[5], true, 3F, 1F);
        });
        _seq.sequences[4].Add(4F, () =>
        {
            // A single RPG soldier in the last wave carries the RPG pickup, spawned at its death
            // position.
            EntitySoldierRPG entity = SpawnSodierRPG(_seq.listNodeAI[6], true, 6F, 1F);
            entity.onDead += () => SpawnItemRPG(entity.transform.position);
        });
        _seq.sequences[4].Add(8F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5F);
        });
        _seq.sequences[4].Add(9F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[10], true, 1F, 0.5F);
        });
        _seq.sequences[4].Add(10F, () =>
        {
            // Last wave entry of slot 1. SortSequence runs only after every wave has been filled,
            // so any ordering it applies covers all entries.
            SpawnSodierAssult(_seq.listNodeAI[4], true, 1F, 0.5F);
        });
        // finish
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Six sequences for slot 2: five spawn waves plus a final wrap-up step at index 5. Node
    /// indexes reach 17.
    /// </summary>
    protected void InitializeNode2(StageSequence _seq)
    {
        // Index 5 gets no spawns. It holds only the weapon reset action.
        _seq.sequences = SetupSequence(6);
        // wave 1
        _seq.sequences[0].Add(0.5F, () =>
        {
            // Robot soldiers open wave 1 from nodes 10 and 11, half a unit of time apart.
            SpawnSodierRobot(_seq.listNodeAI[10], true, 4F, 2F);
        });
        _seq.sequences[0].Add(1.0F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[11], true, 4F, 2F);
        });
        _seq.sequences[0].Add(3F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[1], true, 6, 1F);
        });
        _seq.sequences[0].Add(4F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5F, true);
        });
        _seq.sequences[0].Add(9F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[12], true, 4F, 2F);
        });
        _seq.sequences[0].Add(11F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[9], true, 3F, 1F);
        });
        _seq.sequences[0].Add(14F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[13], true, 4F, 2F);
        });
        _seq.sequences[0].Add(16F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[5], true, 6, 1F);
        });
        // wave 2
        _seq.sequences[1].Add(0, () =>
        {
            // Wave 2 is one assault soldier that drops an assault rifle.
            EntitySoldierAssault entity = SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5F);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        // wave 3
        _seq.sequences[2].Add(0F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[10], true, 4F, 2F);
        });
        _seq.sequences[2].Add(1F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[17], true, 6F, 1F);
        });
        _seq.sequences[2].Add(3F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5F, true);
        });
        _seq.sequences[2].Add(6F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[13], true, 4F, 2F);
        });
        _seq.sequences[2].Add(8F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[8], true, 6F, 1F);
        });
        _seq.sequences[2].Add(10F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[16], true, 6F, 1F);
        });
        _seq.sequences[2].Add(16F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[11], true, 4F, 2F);
        });
        _seq.sequences[2].Add(16.5F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[15], true, 6F, 1F);
        });
        _seq.sequences[2].Add(17F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[12], true, 4F, 2F);
        });
        _seq.sequences[2].Add(18F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[14], true, 6F, 1F);
        });
        // wave 4
        _seq.sequences[3].Add(0F, () =>
        {
            EntitySoldierRobot entity = SpawnSodierRobot(_seq.listNodeAI[12], true, 4F, 2F);
            // The WeaponStat is built inside the death handler, so each drop gets a fresh stat
            // with these values when the robot dies.
            entity.onDead += () => SpawnItemMachineGun(entity.transform.position, new WeaponStat(15F, 190, 0));
        });
        _seq.sequences[3].Add(4F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[0], true, 1F, 0.5F, true);
        });
        _seq.sequences[3].Add(4.5F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[11], true, 4F, 2F);
        });
        _seq.sequences[3].Add(5F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[17], true, 6F, 1F);
        });
        _seq.sequences[3].Add(6F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[2], true, 1F, 0.5F, true);
        });
        _seq.sequences[3].Add(8.5F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[16], true, 6F, 1F);
        });
        _seq.sequences[3].Add(9F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[10], true, 4F, 2F);
        });
        _seq.sequences[3].Add(10F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[3], true, 1F, 0.5F, true);
        });
        _seq.sequences[3].Add(12F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[1], true, 1F, 0.5F);
        });
        // wave 5
        _seq.sequences[4].Add(0F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[12], true, 4F, 2F);
        });
        _seq.sequences[4].Add(0.5F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[14], true, 6F, 1F);
        });
        _seq.sequences[4].Add(2F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[13], true, 4F, 2F);
        });
        _seq.sequences[4].Add(5F, () =>
        {
            EntitySoldierRPG entity = SpawnSodierRPG(_seq.listNodeAI[15], true, 6F, 1F);
            entity.onDead += () => SpawnItemRPG(entity.transform.position);
        });
        _seq.sequences[4].Add(9F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[6], true, 3F, 1F);
        });
        _seq.sequences[4].Add(10F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[7], true, 3F, 1F);
        });
        _seq.sequences[4].Add(11F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[8], true, 3F, 1F);
        });
        _seq.sequences[4].Add(12F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[9], true, 3F, 1F);
        });
        // finish
        _seq.sequences[5].Add(0F, () =>
        {
            // Wrap-up step: if the player still holds the machine gun from this node, switch back
            // to the pistol. Any other weapon is left alone.
            PlayerWeapon playerWeapon = GameplayManager.Instance.player.playerWeapon;
            // Compares against the MachineGun slot's weapon object, so only that exact weapon
            // triggers the switch.
            if (playerWeapon.currentWeapon == playerWeapon.MachineGun.weapon)
                playerWeapon.SetWeapon(playerWeapon.Pistol.weapon);
        });
        // Sorting covers all six sequences, including the one-entry wrap-up.
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Slot 3. Wave 0 is ordinary soldiers. Wave 1 spawns the sphere mini-boss at offset 5, with
    /// escorts from offset 0 to 49.
    /// </summary>
    protected void InitializeNode3AndBossDroneSphere(StageSequence _seq)
    {
        // Both beam positions are read from StageCustomEntity when Initialize runs, not when the
        // boss spawns, so its Instance must already exist at that point.
        Transform[] beamPos = new Transform[]
        {
            StageCustomEntity.Instance.customPosition[1],
            StageCustomEntity.Instance.customPosition[2]
        };
        // Two sequences. The mini-boss never sits in wave 0.
        _seq.sequences = SetupSequence(2);
        _seq.sequences[0].Add(0.5F, () =>
        {
            // A sphere soldier takes a single numeric argument, unlike the other soldier types.
            SpawnSodierSphere(_seq.listNodeAI[0], true, 1F);
        });
        _seq.sequences[0].Add(2F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[2], true, 3F, 1F);
        });
        _seq.sequences[0].Add(2.5F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[7], true, 1F, 0.5F, true);
        });
        _seq.sequences[0].Add(5F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[4], true, 3F, 1F);
        });
        _seq.sequences[0].Add(10F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[1], true, 1F);
        });
        _seq.sequences[0].Add(11F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[6], true, 1F, 0.5F, true);
        });
        _seq.sequences[0].Add(12F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[5], true, 3F, 1F);
        });
        _seq.sequences[0].Add(14F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[3], true, 3F, 1F);
        });
        // This entry at offset 5 is added before the offset-0 escort below, so the final sort has
        // to run after all Add calls.
        _seq.sequences[1].Add(5F, () =>
        {
            // make boss appearance
            GameplayManager.Instance.MiniBossAppear();
            // create entity
            EntityBase eb = StageCustomEntity.Instance.customEntity[3];
            // Instantiates a copy of the stored prefab. customEntity[3] must carry an EntitySphere
            // component for the callbacks below to work.
            EntitySphere entity = GameObject.Instantiate<EntityBase>(eb).GetComponent<EntitySphere>();
            // action when spawn
            entity.onSpawn = () => 
            {
                // Spawning activates the copy, registers it with the stage event and adds it to
                // bullet time so it follows the slowed time scale.
                entity.gameObject.SetActive(true);
                GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.AddTimeScaleObject(entity);
            };
            // action when killed
            entity.onDead = () =>
            {
                // Death undoes the spawn step by step, in order: hide the mini-boss UI state,
                // unregister, leave bullet time, deactivate, add score and kill streak, then
                // destroy.
                GameplayManager.Instance.MiniBossDisappear();
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                // Score is added before Destroy is issued, while the entity is still intact.
                entity.OnScoreUpdate();
                GameplayManager.Instance.gameplayStat.AddKillStreak(1);
                GameObject.Destroy(entity.gameObject);
            };
            // action when sequence restart
            entity.onSequenceRestart = () => 
            {
                // A restart does the same cleanup as death but adds no score or kill streak and
                // does not call MiniBossDisappear.
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                GameObject.Destroy(entity.gameObject);
            };
            // setup entity AI
            entity.Set(_seq.listNodeAI[8], GameplayManager.Instance.player);
            // AI setup uses node 8 for Set, node 9 plus the beam positions, bullet time and custom
            // particle 1 for SetAIValue. So this slot's node list needs at least 10 entries.
            entity.SetAIValue(_seq.listNodeAI[9], beamPos, GameplayManager.Instance.bulletTime, GameplayManager.Instance.bulletTrail.GetCustomParticle(1));
            // All callbacks are assigned before InitializeAI and Spawn, so they are in place
            // whenever the entity fires them.
            entity.InitializeAI();
            entity.Spawn();
        });
        // entities
        _seq.sequences[1].Add(0F, () => 
        {
            // The first escort arrives at offset 0, before the mini-boss, and drops an assault
            // rifle on death.
            EntitySoldierAssault entity = SpawnSodierAssult(_seq.listNodeAI[7], true, 1F, 0.5F, true);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        _seq.sequences[1].Add(10F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[2], true, 6F, 1F);
        });
        _seq.sequences[1].Add(18F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[6], true, 1F, 0.5F, true);
        });
        _seq.sequences[1].Add(25F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[1], true, 1F);
        });
        _seq.sequences[1].Add(32F, () =>
        {
            EntitySoldierRPG entity = SpawnSodierRPG(_seq.listNodeAI[3], true, 6F, 1F);
            // This mid-fight RPG soldier drops a blast gun.
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[1].Add(40F, () => 
        {
            SpawnSodierSphere(_seq.listNodeAI[0], true, 1F);
        });
        _seq.sequences[1].Add(48F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[4], true, 6F, 1F);
        });
        _seq.sequences[1].Add(49F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[5], true, 6F, 1F);
        });
        // finish
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Five waves for slot 5, using node indexes up to 20.
    /// </summary>
    protected void InitializeNode5(StageSequence _seq)
    {
        // Wave 1 is four sphere soldiers. The last one, at offset 7, drops a blast gun.
        _seq.sequences = SetupSequence(5);
        // wave 1
        _seq.sequences[0].Add(0.5F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[3], true, 1F);
        });
        _seq.sequences[0].Add(1F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[2], true, 1F);
        });
        _seq.sequences[0].Add(5F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[0], true, 1F);
        });
        _seq.sequences[0].Add(7F, () =>
        {
            EntitySoldierSphere entity = SpawnSodierSphere(_seq.listNodeAI[1], true, 1F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        // wave 2
        _seq.sequences[1].Add(0F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[11], true, 3F, 1F);
        });
        _seq.sequences[1].Add(1F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[12], true, 3F, 1F);
        });
        _seq.sequences[1].Add(4F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[9], true, 1F, 0.5F, true);
        });
        _seq.sequences[1].Add(5F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[17], true, 6F, 1F);
        });
        _seq.sequences[1].Add(8F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[10], true, 1F, 0.5F, true);
        });
        _seq.sequences[1].Add(11F, () =>
        {
            // The final RPG of wave 2, at node 19, drops an RPG pickup.
            EntitySoldierRPG entity = SpawnSodierRPG(_seq.listNodeAI[19], true, 6F, 1F);
            entity.onDead += () => SpawnItemRPG(entity.transform.position);
        });
        // wave 3
        _seq.sequences[2].Add(0F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[4], true, 3F, 1F);
        });
        _seq.sequences[2].Add(0.5F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[5], true, 3F, 1F);
        });
        _seq.sequences[2].Add(1F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[7], true, 3F, 1F);
        });
        _seq.sequences[2].Add(1.5F, () =>
        {
            // Wave 3 is four snipers 0.5 apart. The last one drops an assault rifle.
            EntitySoldierSniper entity = SpawnSodierSniper(_seq.listNodeAI[8], true, 3F, 1F);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        // wave 4
        _seq.sequences[3].Add(0F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[13], true, 4F, 2F);
        });
        _seq.sequences[3].Add(2F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[2], true, 1F);
        });
        _seq.sequences[3].Add(4F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[6], true, 3F, 1F);
        });
        _seq.sequences[3].Add(8F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[18], true, 6F, 1F);
        });
        _seq.sequences[3].Add(11F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[9], true, 1F, 0.5F, true);
        });
        _seq.sequences[3].Add(13.5F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[1], true, 1F);
        });
        _seq.sequences[3].Add(16F, () =>
        {
            EntitySoldierRobot entity = SpawnSodierRobot(_seq.listNodeAI[15], true, 4F, 2F);
            // The last robot of wave 4 drops a blast gun.
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        // wave 5
        _seq.sequences[4].Add(0F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[4], true, 3F, 1F);
        });
        _seq.sequences[4].Add(1F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[0], true, 1F);
        });
        _seq.sequences[4].Add(2F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[14], true, 4F, 2F);
        });
        _seq.sequences[4].Add(4F, () =>
        {
            EntitySoldierSphere entity = SpawnSodierSphere(_seq.listNodeAI[3], true, 1F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        _seq.sequences[4].Add(7F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[10], true, 1F, 0.5F, true);
        });
        _seq.sequences[4].Add(8F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[7], true, 3F, 1F);
        });
        _seq.sequences[4].Add(9F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[16], true, 6F, 1F);
        });
        _seq.sequences[4].Add(10F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[20], true, 6F, 1F);
        });
        // finish
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Slot 8 has nine sequences: eight spawn waves plus a wrap-up at index 8. Node indexes reach
    /// 26.
    /// </summary>
    protected void InitializeNode8(StageSequence _seq)
    {
        // Waves 3 and 6, at indexes 2 and 5, hold a single pickup carrier each: a sphere with a
        // blast gun and a robot with a machine gun.
        _seq.sequences = SetupSequence(9);
        // wave 1
        _seq.sequences[0].Add(0.5F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[12], true, 1F, 0.5F);
        });
        _seq.sequences[0].Add(1F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[10], true, 1F, 0.5F);
        });
        _seq.sequences[0].Add(1.5F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[14], true, 1F, 0.5F);
        });
        _seq.sequences[0].Add(5F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[17], true, 6F, 1F);
        });
        _seq.sequences[0].Add(6F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[7], true, 1F, 0.5F, true);
        });
        _seq.sequences[0].Add(7F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[8], true, 1F, 0.5F);
        });
        _seq.sequences[0].Add(12F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[19], true, 6F, 1F);
        });
        _seq.sequences[0].Add(15F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[5], true, 1F, 0.5F);
        });
        _seq.sequences[0].Add(16F, () =>
        {
            EntitySoldierAssault entity = SpawnSodierAssult(_seq.listNodeAI[6], true, 1F, 0.5F, true);
            entity.onDead += () => SpawnItemAssultRifle(entity.transform.position);
        });
        // wave 2
        _seq.sequences[1].Add(0F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[11], true, 1F, 0.5F, true);
        });
        _seq.sequences[1].Add(0.5F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[13], true, 6F, 1F);
        });
        _seq.sequences[1].Add(4F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[0], true, 1F);
        });
        _seq.sequences[1].Add(6F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[4], true, 1F);
        });
        _seq.sequences[1].Add(10F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[16], true, 3F, 1F);
        });
        _seq.sequences[1].Add(13F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[1], true, 1F);
        });
        _seq.sequences[1].Add(16F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[15], true, 1F, 0.5F, true);
        });
        _seq.sequences[1].Add(18F, () =>
        {
            SpawnSodierSniper(_seq.listNodeAI[18], true, 3F, 1F);
        });
        _seq.sequences[1].Add(20F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[9], true, 6F, 1F);
        });
        _seq.sequences[1].Add(22F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[3], true, 1F);
        });
        // wave 3
        _seq.sequences[2].Add(0F, () => 
        {
            // Wave 3 is only this sphere, which drops the blast gun.
            EntitySoldierSphere entity = SpawnSodierSphere(_seq.listNodeAI[2], true, 1F);
            entity.onDead += () => SpawnItemBlastGun(entity.transform.position);
        });
        // wave 4
        _seq.sequences[3].Add(0F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[0], true, 1F);
        });
        _seq.sequences[3].Add(0.5F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[1], true, 1F);
        });
        _seq.sequences[3].Add(1F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[4], true, 1F);
        });
        _seq.sequences[3].Add(1.5F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[3], true, 1F);
        });
        // wave 5
        _seq.sequences[4].Add(0F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[20], true, 6F, 1F);
        });
        _seq.sequences[4].Add(0.5F, () => 
        {
            SpawnSodierRPG(_seq.listNodeAI[21], true, 6F, 1F);
        });
        _seq.sequences[4].Add(4F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[22], true, 4F, 2F);
        });
        _seq.sequences[4].Add(6.5F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[26], true, 4F, 2F);
        });
        _seq.sequences[4].Add(9F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[25], true, 4F, 2F);
        });
        _seq.sequences[4].Add(12F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[24], true, 4F, 2F);
        });
        _seq.sequences[4].Add(14F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[23], true, 4F, 2F);
        });
        _seq.sequences[4].Add(18F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[18], true, 6F, 1F);
        });
        _seq.sequences[4].Add(22F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[16], true, 6F, 1F);
        });
        // wave 6
        _seq.sequences[5].Add(0F, () =>
        {
            EntitySoldierRobot entity = SpawnSodierRobot(_seq.listNodeAI[24], true, 4F, 2F);
            // Machine gun stat values differ from slot 2's: 170 here against 190 there.
            entity.onDead += () => SpawnItemMachineGun(entity.transform.position, new WeaponStat(15F, 170, 0));
        });
        // wave 7
        _seq.sequences[6].Add(0F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[10], true, 6F, 1F);
        });
        _seq.sequences[6].Add(0.5F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[14], true, 6F, 1F);
        });
        _seq.sequences[6].Add(1F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[13], true, 6F, 1F);
        });
        _seq.sequences[6].Add(1.5F, () =>
        {
            SpawnSodierRPG(_seq.listNodeAI[9], true, 6F, 1F);
        });
        _seq.sequences[6].Add(3F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[5], true, 1F, 0.5F);
        });
        _seq.sequences[6].Add(3.5F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[6], true, 1F, 0.5F, true);
        });
        _seq.sequences[6].Add(8F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[15], true, 1F, 0.5F);
        });
        _seq.sequences[6].Add(8.5F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[11], true, 1F, 0.5F);
        });
        _seq.sequences[6].Add(11F, () =>
        {
            SpawnSodierAssult(_seq.listNodeAI[8], true, 1F, 0.5F, true);
        });
        _seq.sequences[6].Add(11.5F, () =>
        {
            EntitySoldierAssault entity = SpawnSodierAssult(_seq.listNodeAI[7], true, 1F, 0.5F);
            // The last assault soldier of wave 7 also drops a machine gun with the same stat
            // values as wave 6.
            entity.onDead += () => SpawnItemMachineGun(entity.transform.position, new WeaponStat(15F, 170, 0));
        });
        // wave 8
        _seq.sequences[7].Add(0F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[25], true, 4F, 2F);
        });
        _seq.sequences[7].Add(1F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[0], true, 1F);
        });
        _seq.sequences[7].Add(2F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[23], true, 4F, 2F);
        });
        _seq.sequences[7].Add(3F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[2], true, 1F);
        });
        _seq.sequences[7].Add(5F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[26], true, 4F, 2F);
        });
        _seq.sequences[7].Add(6F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[3], true, 1F);
        });
        _seq.sequences[7].Add(7F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[22], true, 4F, 2F);
        });
        _seq.sequences[7].Add(9F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[1], true, 1F);
        });
        _seq.sequences[7].Add(10F, () =>
        {
            SpawnSodierRobot(_seq.listNodeAI[24], true, 4F, 2F);
        });
        _seq.sequences[7].Add(11F, () =>
        {
            SpawnSodierSphere(_seq.listNodeAI[4], true, 1F);
        });
        // finish
        _seq.sequences[8].Add(0F, () =>
        {
            // Same wrap-up as slot 2: a held machine gun is swapped back to the pistol before the
            // node ends.
            PlayerWeapon playerWeapon = GameplayManager.Instance.player.playerWeapon;
            if (playerWeapon.currentWeapon == playerWeapon.MachineGun.weapon)
                playerWeapon.SetWeapon(playerWeapon.Pistol.weapon);
        });
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Slot 6, the tank mini-boss. The tank summons robot minions through a callback, and the
    /// minions drop limited machine guns.
    /// </summary>
    protected void InitializeNodeMiniBossTank(StageSequence _seq)
    {
        // Sequence 0 spawns the tank. Sequence 1 resets the player's weapon.
        _seq.sequences = SetupSequence(2);
        _seq.sequences[0].Add(0F, () =>
        {
            // The counter is reset each time this action runs, so a rerun of the node starts with
            // zero minions counted.
            minionBossTankCount = 0;
            // make boss appearance
            GameplayManager.Instance.MiniBossAppear();
            // create entity
            EntityBase eb = StageCustomEntity.Instance.customEntity[4];
            // customEntity[4] must hold an EntityBossTank component.
            EntityBossTank entity = GameObject.Instantiate<EntityBase>(eb).GetComponent<EntityBossTank>();
            // action when spawn
            entity.onSpawn = () =>
            {
                entity.gameObject.SetActive(true);
                GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.AddTimeScaleObject(entity);
            };
            // action when killed
            entity.onDead = () =>
            {
                GameplayManager.Instance.MiniBossDisappear();
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                entity.OnScoreUpdate();
                GameplayManager.Instance.gameplayStat.AddKillStreak(1);
                GameObject.Destroy(entity.gameObject);
            };
            // action when sequence restart
            entity.onSequenceRestart = () =>
            {
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                GameObject.Destroy(entity.gameObject);
            };
            // setup entity AI
            entity.Set(_seq.listNodeAI[0], GameplayManager.Instance.player);
            // The summon callback is handed to the tank. The tank's own code decides when to call
            // it. Each call tops the minions up to two.
            entity.SetAIValue(GameplayManager.Instance.bulletTime, () =>
            {
                PlayerWeapon playerWeapon = GameplayManager.Instance.player.playerWeapon;
                // The pickup stat starts from the machine gun's default stat, so fields not set
                // below keep their default values.
                WeaponStat bulletStatMachineGun = playerWeapon.MachineGun.weapon.DefaultWeaponStat();
                // With Ammo and MaxAmmo at 30 and both magazine fields at 0, a picked-up gun holds
                // 30 rounds and has no magazines to reload from.
                bulletStatMachineGun.Ammo = 30;
                bulletStatMachineGun.MaxAmmo = 30;
                bulletStatMachineGun.Magazine = 0;
                bulletStatMachineGun.MaxMagazine = 0;

                // Worked example: with 0 alive the loop spawns two. If one has died, the count is
                // 1 and it spawns one. With 2 alive the loop body never runs. Each branch adds
                // exactly one, so the loop always ends.
                while (minionBossTankCount < 2)
                {
                    // A coin flip picks node 1 or node 2 for each minion.
                    if (UnityEngine.Random.Range(0F, 1F) > 0.5F)
                    {
                        minionBossTankCount++;
                        // Minions pass false where every scheduled soldier passes true.
                        EntitySoldierRobot soldier = SpawnSodierRobot(_seq.listNodeAI[1], false, 4F, 2F);
                        soldier.onDead += () => 
                        {
                            // Decrementing on death frees a place for the next summon call. All
                            // minions from one call share the same bulletStatMachineGun variable.
                            minionBossTankCount--;
                            SpawnItemMachineGun(soldier.transform.position, bulletStatMachineGun);
                        }; 
                    }
                    else
                    {
                        minionBossTankCount++;
                        EntitySoldierRobot soldier = SpawnSodierRobot(_seq.listNodeAI[2], false, 4F, 2F);
                        soldier.onDead += () =>
                        {
                            minionBossTankCount--;
                            SpawnItemMachineGun(soldier.transform.position, bulletStatMachineGun);
                        };
                    }
                }
            });
            // InitializeAI and Spawn run only after all callbacks and the summon hook are set.
            entity.InitializeAI();
            entity.Spawn();
        });
        // finish
        _seq.sequences[1].Add(0F, () =>
        {
            // The tank fight ends by swapping a held machine gun back to the pistol.
            PlayerWeapon playerWeapon = GameplayManager.Instance.player.playerWeapon;
            if (playerWeapon.currentWeapon == playerWeapon.MachineGun.weapon)
                playerWeapon.SetWeapon(playerWeapon.Pistol.weapon);
        });
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Slot 7 spawns two drone-helicopter mini-bosses at once. The MiniBossAppear and
    /// MiniBossDisappear calls sit in their own entries, not in the entity callbacks.
    /// </summary>
    protected void InitializeNodeMiniBossDroneHelicop(StageSequence _seq)
    {
        // Sequence 0 has three entries, all at offset 0. Sequence 1 only calls MiniBossDisappear.
        _seq.sequences = SetupSequence(2);
        _seq.sequences[0].Add(0F, () =>
        {
            // make mini boss appearance
            GameplayManager.Instance.MiniBossAppear();
        });
        // First helicopter: it uses node 0 and the decoy and napalm components from customEntity 6
        // and 7.
        _seq.sequences[0].Add(0F, () =>
        {
            // reference custom entity
            StageCustomEntity custom = StageCustomEntity.Instance;
            EntityBase eb = custom.customEntity[5];
            // create entity
            EntityBossDroneHelicop entity = GameObject.Instantiate<EntityBase>(eb).GetComponent<EntityBossDroneHelicop>();
            // action when spawn
            entity.onSpawn = () =>
            {
                entity.gameObject.SetActive(true);
                GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.AddTimeScaleObject(entity);
            };
            // action when killed
            entity.onDead = () =>
            {
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                entity.OnScoreUpdate();
                GameplayManager.Instance.gameplayStat.AddKillStreak(1);
                GameObject.Destroy(entity.gameObject);
            };
            // action when sequence restart
            entity.onSequenceRestart = () =>
            {
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                GameObject.Destroy(entity.gameObject);
            };
            // setup entity AI
            entity.Set(_seq.listNodeAI[0], GameplayManager.Instance.player);
            // The decoy and napalm objects are passed as components of the stored custom entities
            // and are not instantiated here. Both helicopters share custom positions 3 and 4.
            entity.SetAIValue(custom.customEntity[6].GetComponent<EntityDecoy>(), custom.customEntity[7].GetComponent<EntityNaplamBomb>(),
                custom.customPosition[3], custom.customPosition[4], GameplayManager.Instance.bulletTime);
            entity.InitializeAI();
            entity.Spawn();
            // The stat is replaced after Spawn returns, so from then on the entity holds
            // EntityStat(500F, 0F) whatever it held before.
            entity.stat = new EntityStat(500F, 0F);
        });
        // Second helicopter: identical except it uses node 1 and custom entities 8 and 9.
        _seq.sequences[0].Add(0F, () =>
        {
            // reference custom entity
            StageCustomEntity custom = StageCustomEntity.Instance;
            EntityBase eb = custom.customEntity[5];
            // create entity
            EntityBossDroneHelicop entity = GameObject.Instantiate<EntityBase>(eb).GetComponent<EntityBossDroneHelicop>();
            // action when spawn
            entity.onSpawn = () =>
            {
                entity.gameObject.SetActive(true);
                GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.AddTimeScaleObject(entity);
            };
            // action when killed
            entity.onDead = () =>
            {
                // Unlike the sphere and tank mini-bosses, this death handler does not call
                // MiniBossDisappear.
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                entity.OnScoreUpdate();
                GameplayManager.Instance.gameplayStat.AddKillStreak(1);
                GameObject.Destroy(entity.gameObject);
            };
            // action when sequence restart
            entity.onSequenceRestart = () =>
            {
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                GameObject.Destroy(entity.gameObject);
            };
            // setup entity AI
            entity.Set(_seq.listNodeAI[1], GameplayManager.Instance.player);
            entity.SetAIValue(custom.customEntity[8].GetComponent<EntityDecoy>(), custom.customEntity[9].GetComponent<EntityNaplamBomb>(),
                custom.customPosition[3], custom.customPosition[4], GameplayManager.Instance.bulletTime);
            entity.InitializeAI();
            entity.Spawn();
            entity.stat = new EntityStat(500F, 0F);
        });
        // MiniBossDisappear runs at the start of sequence 1.
        _seq.sequences[1].Add(0F, () =>
        {
            GameplayManager.Instance.MiniBossDisappear();
        });
        // finish
        SortSequence(_seq.sequences);
    }

    /// <summary>
    /// Slot 10, the stage boss. A warning shows at 0.5, then the drone plane boss arrives at 6 with
    /// a three-stage path.
    /// </summary>
    protected void InitializeNodeBoss(StageSequence _seq)
    {
        // Builds the one Sequence by hand rather than through SetupSequence, and sorts it directly
        // at the end.
        _seq.sequences = new Sequence[1];
        _seq.sequences[0] = new Sequence();
        _seq.sequences[0].Add(0.5F, () =>
        {
            GameplayManager.Instance.WarningAppear();
        });
        _seq.sequences[0].Add(6F, () =>
        {
            // make boss appearance
            GameplayManager.Instance.BossAppear();
            // create path
            Pair<StageNodePlayer, StageNodeAI>[] path = new Pair<StageNodePlayer, StageNodeAI>[3];
            // Each path step pairs a player node with an AI node: player 0 with AI 2, 1 with 3,
            // and 2 with 4. The slot needs three player nodes and five AI nodes.
            path[0] = new Pair<StageNodePlayer, StageNodeAI>(_seq.listNodePlayer[0], _seq.listNodeAI[2]);
            path[1] = new Pair<StageNodePlayer, StageNodeAI>(_seq.listNodePlayer[1], _seq.listNodeAI[3]);
            path[2] = new Pair<StageNodePlayer, StageNodeAI>(_seq.listNodePlayer[2], _seq.listNodeAI[4]);
            // create entity
            EntityBase eb = StageCustomEntity.Instance.customEntity[0];
            // customEntity[0] must hold an EntityBossDronePlane component.
            EntityBossDronePlane entity = GameObject.Instantiate<EntityBase>(eb).GetComponent<EntityBossDronePlane>();
            // setup boss lifebar
            VRGameplayBossHealthEffect.Instance.SetListener(entity);
            // action when spawn
            entity.onSpawn = () =>
            {
                entity.gameObject.SetActive(true);
                // The health bar listener is set before spawning. Spawning only makes the bar
                // visible.
                VRGameplayBossHealthEffect.Instance.Show();
                GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
            };
            // action when killed
            entity.onDead = () =>
            {
                // Death hides the boss UI and health bar and calls StageClear, then unregisters
                // and adds score and kill streak. This handler neither deactivates nor destroys
                // the boss object.
                GameplayManager.Instance.BossDisappear();
                VRGameplayBossHealthEffect.Instance.Hide();
                GameplayManager.Instance.StageClear();
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                entity.OnScoreUpdate();
                GameplayManager.Instance.gameplayStat.AddKillStreak(1);
            };
            // action when sequence restart
            entity.onSequenceRestart = () => 
            {
                // This boss is never added to bullet time in this builder, so restart cleanup has
                // no bullet time entry to remove.
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                entity.gameObject.SetActive(false);
                GameObject.Destroy(entity.gameObject);
            };
            // setup entity AI
            entity.Set(_seq.listNodeAI[0], GameplayManager.Instance.player);
            // SetAIValue receives node 1, custom particle 1, and the healer and attacker sphere
            // components from customEntity 1 and 2.
            entity.SetAIValue(_seq.listNodeAI[1], GameplayManager.Instance.bulletTrail.GetCustomParticle(1), StageCustomEntity.Instance.customEntity[1].GetComponent<EntitySphereHealer>(), StageCustomEntity.Instance.customEntity[2].GetComponent<EntitySphereAttacker>());
            // The path is set after SetAIValue and before InitializeAI, so it is in place when the
            // AI is initialised.
            entity.SetPathValue(path);
            entity.InitializeAI();
            // Spawn comes last, after every callback, the health listener and the AI data are set.
            entity.Spawn();
        });
        // Sorts the single sequence after both entries have been added.
        _seq.sequences[0].Sort();
    }
}
