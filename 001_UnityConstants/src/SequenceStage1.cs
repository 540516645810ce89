/*
 * Builds the timed event lists for ten stage nodes, one set of steps per node, and mostly spawns
 * soldiers at the node's AI positions. Initialize is the entry point. It hands each stageSequences
 * entry to one node builder, and the tutorial flag chooses guided or plain versions of nodes 0 and
 * 1. The guided nodes show controller-specific prompts through the shared overlay text instance.
 * They chain lesson steps with the Watcher coroutine, which waits on a condition and then runs the
 * next callback. Node 7 creates the boss, whose death clears the stage.
 */
using TalteBex;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SequenceStage1 : SequenceData
{
    /// <summary>
    /// When set, Initialize also calls the four SpawnItem helpers after every node has been set up.
    /// </summary>
    public bool debugWeapon;

    /// <summary>
    /// Defaults to true. It selects the guided nodes 0 and 1, which add on-screen prompts, instead
    /// of a blank node 0 and the plain node 1.
    /// </summary>
    public bool tutorial = true;

	public SequenceStage1() : base()
    {
    }

    /// <summary>
    /// Reads stageSequences entries 0 through 9, so the manager must hold at least ten entries.
    /// Nodes 3, 8 and 9 get the blank setup and node 7 gets the boss.
    /// </summary>
    public override void Initialize(StageManager _stageManager)
    {
        if (tutorial)
        {
            InitializeNode0Tutorial(_stageManager.stageSequences[0]);
            InitializeNode1Tutorial(_stageManager.stageSequences[1]);
        }
        else
        {
            InitializeNodeBlank(_stageManager.stageSequences[0]);
            InitializeNode1(_stageManager.stageSequences[1]);
        }
        // Nodes 2 through 9 get the same setup whichever branch ran above.
        InitializeNode2(_stageManager.stageSequences[2]);
        InitializeNodeBlank(_stageManager.stageSequences[3]);
        InitializeNode4(_stageManager.stageSequences[4]);
        InitializeNode5(_stageManager.stageSequences[5]);
        InitializeNode6(_stageManager.stageSequences[6]);
        InitializeNodeBoss(_stageManager.stageSequences[7]);
        InitializeNodeBlank(_stageManager.stageSequences[8]);
        InitializeNodeBlank(_stageManager.stageSequences[9]);

        // The four pickups share one stat value and stand in a line at x = -10, y = 1, two units
        // apart along z from -3 to 3.
        if (debugWeapon)
        {
            SpawnItemAssultRifle(new Vector3(-10, 1, -3), new WeaponStat(1, 1000, 1000));
            SpawnItemRPG(new Vector3(-10, 1, -1), new WeaponStat(1, 1000, 1000));
            SpawnItemBlastGun(new Vector3(-10, 1, 1), new WeaponStat(1, 1000, 1000));
            SpawnItemMachineGun(new Vector3(-10, 1, 3), new WeaponStat(1, 1000, 1000));
        }
    }

    /// <summary>
    /// Picks the prompt from GameOption.ControllerMode. Modes with mapped buttons insert the bound
    /// shoot key's name through GetButtonString, and any mode not listed gets an empty string.
    /// </summary>
    string GetTutorialTextShoot()
    {
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Phone)
        {
            return "Tap the Shoot button\nto shoot this barrel.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneScreen)
        {
            return "Aim this barrel by moving Aim button\nTap the Shoot button\nto shoot this barrel.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneController)
        {
            return string.Format("Aim this barrel and\nPress {0} button\nto shoot this barrel.", GameOption.GetButtonString(GameOption.KeyShoot));
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Cardboard)
        {
            return "Tap the Cardboard button\nto shoot this barrel.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.GearVR)
        {
            return "Tap anywhere on GearVR Controller\nto shoot this barrel.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Joystick)
        {
            return string.Format("Press {0} button\nto shoot this barrel.", GameOption.GetButtonString(GameOption.KeyShoot));
        }
        return string.Empty;
    }

    /// <summary>
    /// Phone and PhoneScreen share one wording. Cardboard and GearVR fold reload and crouch into a
    /// single held action, while PhoneController and Joystick name both the reload key and the duck
    /// key.
    /// </summary>
    string GetTutorialTextReloadDuck()
    {
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Phone)
        {
            return "Tap reload button to reload.\nHold crouch button to crouch.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneScreen)
        {
            return "Tap reload button to reload.\nHold crouch button to crouch.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneController)
        {
            return string.Format("Press {0} button to reload.\nHold {1} button to crouch.", GameOption.GetButtonString(GameOption.KeyReload), GameOption.GetButtonString(GameOption.KeyDuck));
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Cardboard)
        {
            return "Hold the Cardboard button\nto crouch and reload.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.GearVR)
        {
            return "Hold anywhere on GearVR Controller\nto crouch and reload.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Joystick)
        {
            return string.Format("Press {0} button to reload.\nHold {1} button to crouch.", GameOption.GetButtonString(GameOption.KeyReload), GameOption.GetButtonString(GameOption.KeyDuck));
        }
        return string.Empty;
    }

    /// <summary>
    /// Used once the barrel becomes killable. It follows the same per-mode pattern and empty-string
    /// fallback as the other prompt builders.
    /// </summary>
    string GetTutorialTextShootAgain()
    {
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Phone)
        {
            return "Try shot this barrel again\nby tap shoot button.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneScreen)
        {
            return "Aim this barrel again\nand shoot by tap shoot button.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneController)
        {
            return string.Format("Try shot this barrel again\nby press {0} button.", GameOption.GetButtonString(GameOption.KeyShoot));
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Cardboard)
        {
            return "Try shot this barrel again\nby tap the Cardboard button.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.GearVR)
        {
            return "Try shot this barrel again\nby tap anywhere on GearVR Controller.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Joystick)
        {
            return string.Format("Try shot this barrel again\nby press {0} button.", GameOption.GetButtonString(GameOption.KeyShoot));
        }
        return string.Empty;
    }

    /// <summary>
    /// The button-based modes name KeyInteract here rather than KeyShoot. The caller anchors the
    /// text above the move destination.
    /// </summary>
    string GetTutorialTextMove()
    {
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Phone)
        {
            return "Look at the light and\ntap anywhere\nto move your position.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneScreen)
        {
            return "Tap the screen on the light\nto move your position.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.PhoneController)
        {
            return string.Format("Aim at the light and\npress {0} button\nto move your position.", GameOption.GetButtonString(GameOption.KeyInteract));
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Cardboard)
        {
            return "Look at the light and\ntap the Cardboard button\nto move your position.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.GearVR)
        {
            return "Look at the light and\ntap anywhere on GearVR Controller\nto move your position.";
        }
        if (GameOption.ControllerMode == GameOption.GameControllerMode.Joystick)
        {
            return string.Format("Look at the light and\npress {0} button\nto move your position.", GameOption.GetButtonString(GameOption.KeyInteract));
        }
        return string.Empty;
    }

    /// <summary>
    /// Guided node 0 has two sequences: a chained barrel lesson in the first and a move prompt in
    /// the second.
    /// </summary>
    void InitializeNode0Tutorial(StageSequence _node)
    {
        _node.sequences = SetupSequence(2);
        _node.sequences[0].Add(0.0f, delegate
        {
            PlayerController player = GameplayManager.Instance.player;
            GameInterfaceOverlayText text = GameInterfaceOverlayText.Instance;
            // The barrel comes from slot 2 of the custom entity list and stays hidden until this
            // step activates it. On death or on sequence restart it is only deactivated.
            EntityBarrel entity = StageCustomEntity.Instance.customEntity[2].GetComponent<EntityBarrel>();
            GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
            entity.gameObject.SetActive(true);
            entity.onDead = new Action(() => entity.gameObject.SetActive(false));
            entity.onSequenceRestart = new Action(() => entity.gameObject.SetActive(false));
            // Immune so the first practice shots cannot destroy it. Immunity is lifted only in the
            // third stage of the chain.
            entity.IsImmune = true;
            // Read once when this step runs. All three watchers below check this same value rather
            // than re-reading the player's current weapon.
            var playerWeapon = GameplayManager.Instance.player.playerWeapon.currentWeapon;
            text.SetText(player.transform.position, entity.transform.position, new Vector3(0.0f, 2.0f, 0.0f), GetTutorialTextShoot());
            text.Show();
            entity.Target(VRGameplayTargetEffect.Instance.SetTarget(player.duckTransform, entity.transform, 60.0f));
            // Step one compares Ammo to exactly 9 on each frame. When that holds, it clears the
            // target marker and shows the reload/crouch prompt.
            _node.StartCoroutine(Watcher(delegate { return playerWeapon.stat.Ammo == 9; }, delegate
            {
                entity.Detarget();
                text.SetText(player.transform.position, entity.transform.position, new Vector3(0.0f, 2.0f, 0.0f), GetTutorialTextReloadDuck());
                text.Show();
                // Step two waits until Ammo is back at MaxAmmo. It then re-targets the barrel,
                // shows the shoot-again prompt and makes the barrel killable.
                _node.StartCoroutine(Watcher(delegate { return playerWeapon.stat.Ammo == playerWeapon.stat.MaxAmmo; }, delegate
                {
                    entity.Target(VRGameplayTargetEffect.Instance.SetTarget(player.duckTransform, entity.transform, 60.0f));
                    text.SetText(player.transform.position, entity.transform.position, new Vector3(0.0f, 2.0f, 0.0f), GetTutorialTextShootAgain());
                    text.Show();
                    entity.IsImmune = false;
                    // Step three waits until the barrel reports IsDead, then removes it from the
                    // stage event's active entities, pairing with the ActiveEntitySequence call at
                    // the start.
                    _node.StartCoroutine(Watcher(delegate { return entity.IsDead; }, delegate
                    {
                        GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                    }));
                })); 
            }));
        }, false);
        // Points the player at a spot 28 units along z, and the prompt hides once the distance is
        // strictly below 2. For example, standing at (0, 0, 26.5) gives a distance of 1.5, so the
        // text hides.
        _node.sequences[1].Add(0.0f, delegate
        {
            PlayerController player = GameplayManager.Instance.player;
            GameInterfaceOverlayText text = GameInterfaceOverlayText.Instance;
            Vector3 destination = new Vector3(0.0f, 0.0f, 28.0f);
            text.SetText(player.transform.position, destination, new Vector3(0.0f, 6.0f, 0.0f), GetTutorialTextMove());
            text.Show();
            _node.StartCoroutine(Watcher(delegate{ return Vector3.Distance(player.transform.position, destination) < 2.0f; }, delegate
            {
                text.Hide();
            }));
        }, false);
        // Called after every Add so the sort sees all entries of both sequences.
        SortSequence(_node.sequences);
    }

    /// <summary>
    /// A coroutine that polls _watcher once per frame through yield return null and then invokes
    /// _callback once. Unity runs a coroutine up to its first yield inside StartCoroutine, so if
    /// the condition already holds, the callback fires during that call. A callback may start
    /// another Watcher, which is how the tutorial steps chain one after another.
    /// </summary>
    IEnumerator Watcher(Func<bool> _watcher, Action _callback)
    {
        if (_watcher == null && _callback != null)
        {
            _callback();
        }
        while (_watcher() == false)
        {
            yield return null;
        }
        if (_callback != null)
        {
            _callback();
        }
    }
	
    /// <summary>
    /// Same three spawn sequences as InitializeNode1, plus a fourth that prompts the player to
    /// move. It uses listNodeAI slots 0 to 2.
    /// </summary>
    void InitializeNode1Tutorial(StageSequence _node)
    {
        _node.sequences = SetupSequence(4);
        _node.sequences[0].Add(1.5f, delegate
        {
            var entity = SpawnSodierAssult(_node.listNodeAI[0], true, 1, 0.5f);
            PlayerController player = GameplayManager.Instance.player;
            GameInterfaceOverlayText text = GameInterfaceOverlayText.Instance;
            // This SetText overload takes the soldier's Transform rather than a fixed point. The
            // text is hidden when that soldier dies.
            text.SetText(player.transform.position, entity.transform, new Vector3(0, 3f, 0), "Enemies are coming!\nShoot him!");
            text.Show();
            _node.StartCoroutine(Watcher(delegate { return entity.IsDead; }, delegate { text.Hide(); }));
        }, false);
        _node.sequences[1].Add(0.5f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[1], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(4.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
        }, false);
        _node.sequences[2].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[0], true, 1, 0.5f);
        }, false);
        // The destination is (35, 0, 21) with the text raised 8 units, and the text hides once the
        // player is within 2 units.
        _node.sequences[3].Add(0.0f, delegate
        {
            PlayerController player = GameplayManager.Instance.player;
            GameInterfaceOverlayText text = GameInterfaceOverlayText.Instance;
            Vector3 destination = new Vector3(35.0f, 0.0f, 21.0f);
            text.SetText(player.transform.position, destination, new Vector3(0.0f, 8.0f, 0.0f), "Enemies are everywhere!\nKeep moving!");
            text.Show();
            _node.StartCoroutine(Watcher(delegate { return Vector3.Distance(player.transform.position, destination) < 2.0f; }, delegate { text.Hide(); }));
        }, false);
        SortSequence(_node.sequences);
    }

    /// <summary>
    /// The third sequence reuses slot 0, so a second soldier appears there after the earlier ones.
    /// </summary>
    void InitializeNode1(StageSequence _node)
    {
        _node.sequences = SetupSequence(3);
        _node.sequences[0].Add(1.5f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[0], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(0.5f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[1], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(4.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
        }, false);
        _node.sequences[2].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[0], true, 1, 0.5f);
        }, false);
        SortSequence(_node.sequences);
    }

    /// <summary>
    /// Three sequences over listNodeAI slots 0 to 5, so the node needs at least six AI positions.
    /// Slots 3 and 5 are each used twice.
    /// </summary>
    void InitializeNode2(StageSequence _node)
    {
        _node.sequences = SetupSequence(3);
        _node.sequences[0].Add(1.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[4], true, 1, 0.5f);
            
        }, false);
        _node.sequences[0].Add(5.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[5], true, 1, 0.5f);
        }, false);
        _node.sequences[0].Add(9.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[3], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[0], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(2.5f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[1], true, 1, 0.5f);
        }, false);
        _node.sequences[2].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
        }, false);
        _node.sequences[2].Add(4.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[3], true, 1, 0.5f);
        }, false);
        _node.sequences[2].Add(9.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[5], true, 1, 0.5f);
        }, false);
        SortSequence(_node.sequences);
    }

    /// <summary>
    /// Mixes assault and sniper spawns across five sequences over slots 0 to 6, so it needs at
    /// least seven AI positions. Snipers are passed 3 and 1.0f where assault soldiers get 1 and
    /// 0.5f.
    /// </summary>
    void InitializeNode4(StageSequence _node)
    {
        _node.sequences = SetupSequence(5);
        _node.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[3], true, 1, 0.5f);
        }, false);
        _node.sequences[0].Add(3.5f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[1], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(2.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[0], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(8.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
        }, false);
        _node.sequences[2].Add(0.0f, delegate
        {
            SpawnSodierSniper(_node.listNodeAI[5], true, 3, 1.0f);
        }, false);
        _node.sequences[2].Add(3.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[1], true, 1, 0.5f);
        }, false);
        _node.sequences[3].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[3], true, 1, 0.5f);
        }, false);
        _node.sequences[3].Add(4.0f, delegate
        {
            SpawnSodierSniper(_node.listNodeAI[4], true, 3, 1.0f);
        }, false);
        _node.sequences[3].Add(8.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[6], true, 1, 0.5f);
        }, false);
        _node.sequences[4].Add(0.0f, delegate
        {
            // The += keeps any onDead handler already attached and adds a rifle pickup. The
            // position is read when the soldier dies, not when it spawns.
            var entity = SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
            entity.onDead += delegate{ SpawnItemAssultRifle(entity.transform.position); };
        }, false);
        SortSequence(_node.sequences);
    }

    /// <summary>
    /// Uses slots 0 to 4. A sniper appears at slot 3 in both the second and fourth sequences, and
    /// the lone soldier of the third sequence drops an assault rifle.
    /// </summary>
    void InitializeNode5(StageSequence _node)
    {
        _node.sequences = SetupSequence(4);
        _node.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[0], true, 1, 0.5f);
        }, false);
        _node.sequences[0].Add(4.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[1], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(4.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[4], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(9.5f, delegate
        {
            SpawnSodierSniper(_node.listNodeAI[3], true, 3, 1.0f);
        }, false);
        _node.sequences[2].Add(0.0f, delegate
        {
            var entity = SpawnSodierAssult(_node.listNodeAI[0], true, 1, 0.5f);
            entity.onDead += delegate { SpawnItemAssultRifle(entity.transform.position); };
        }, false);
        _node.sequences[3].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
        }, false);
        _node.sequences[3].Add(2.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[1], true, 1, 0.5f);
        }, false);
        _node.sequences[3].Add(7.0f, delegate
        {
            SpawnSodierSniper(_node.listNodeAI[3], true, 3, 1.0f);
        }, false);
        SortSequence(_node.sequences);
    }

    /// <summary>
    /// Five sequences over slots 0 to 3. In the fourth sequence the rifle drop is on the sniper,
    /// not on an assault soldier.
    /// </summary>
    void InitializeNode6(StageSequence _node)
    {
        _node.sequences = SetupSequence(5);
        _node.sequences[0].Add(0.5f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[0], true, 1, 0.5f);
        }, false);
        _node.sequences[1].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[1], true, 1, 0.5f);
        }, false);
        _node.sequences[2].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
        }, false);
        _node.sequences[2].Add(3.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[3], true, 1, 0.5f);
        }, false);
        _node.sequences[3].Add(1.0f, delegate
        {
            SpawnSodierSniper(_node.listNodeAI[1], true, 3, 1.0f);
        }, false);
        _node.sequences[3].Add(4.0f, delegate
        {
            var entity = SpawnSodierSniper(_node.listNodeAI[0], true, 3, 1.0f);
            entity.onDead += delegate { SpawnItemAssultRifle(entity.transform.position); };
        }, false);
        _node.sequences[4].Add(0.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[2], true, 1, 0.5f);
        }, false);
        _node.sequences[4].Add(3.0f, delegate
        {
            SpawnSodierSniper(_node.listNodeAI[1], true, 3, 1.0f);
        }, false);
        _node.sequences[4].Add(9.0f, delegate
        {
            SpawnSodierAssult(_node.listNodeAI[3], true, 1, 0.5f);
        }, false);
        SortSequence(_node.sequences);
    }

    /// <summary>
    /// Builds a single sequence by hand instead of calling SetupSequence: a warning first, then the
    /// boss spawn. The beam positions come from custom positions 0 and 1 and are read when this
    /// method runs, not when the boss appears.
    /// </summary>
    void InitializeNodeBoss(StageSequence _node)
    {
        Transform[] beamPos = new Transform[2];
        beamPos[0] = StageCustomEntity.Instance.customPosition[0];
        beamPos[1] = StageCustomEntity.Instance.customPosition[1];
        _node.sequences = new Sequence[1];
        _node.sequences[0] = new Sequence();
        _node.sequences[0].Add(0.5f, delegate
        {
            GameplayManager.Instance.WarningAppear();
        }, false);
        _node.sequences[0].Add(6.0f, delegate
        {
            GameplayManager.Instance.BossAppear();
            // Instantiates a fresh EntitySphere from custom entity 0 each time this step runs. The
            // health bar listener is bound before any handler is attached or Spawn is called.
            var prefab = StageCustomEntity.Instance.customEntity[0];
            var entity = GameObject.Instantiate(prefab).GetComponent<EntitySphere>();
            VRGameplayBossHealthEffect.Instance.SetListener(entity);
            // Activates the boss, shows its health bar and registers it with the stage event and
            // with bullet time.
            entity.onSpawn = delegate
            {
                entity.gameObject.SetActive(true);
                VRGameplayBossHealthEffect.Instance.Show();
                GameplayManager.Instance.stage.stageEvent.ActiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.AddTimeScaleObject(entity);
            };
            // Assigned with =, which replaces any earlier handler. It ends the stage, unregisters
            // the boss from the stage event and bullet time, then scores it, adds one kill to the
            // streak and destroys it. Unregistering comes before Destroy, so neither list is left
            // holding the destroyed object.
            entity.onDead = delegate
            {
                GameplayManager.Instance.BossDisappear();
                VRGameplayBossHealthEffect.Instance.Hide();
                GameplayManager.Instance.StageClear();
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                entity.OnScoreUpdate();
                GameplayManager.Instance.gameplayStat.AddKillStreak(1);
                GameObject.Destroy(entity.gameObject);
            };
            // Performs the same teardown without stage clear, scoring or kill streak, so a
            // restarted node leaves no boss object behind.
            entity.onSequenceRestart = delegate
            {
                GameplayManager.Instance.stage.stageEvent.DeactiveEntitySequence(entity);
                GameplayManager.Instance.bulletTime.RemoveTimeScaleObject(entity);
                entity.gameObject.SetActive(false);
                GameObject.Destroy(entity.gameObject);
            };
            // Slot 0 goes to Set and slot 1 to SetAIValue, so the boss node needs at least two AI
            // positions. Spawn is called last, after all handlers and AI values are in place.
            entity.Set(_node.listNodeAI[0], GameplayManager.Instance.player);
            entity.SetAIValue(_node.listNodeAI[1], beamPos, GameplayManager.Instance.bulletTime, GameplayManager.Instance.bulletTrail.GetCustomParticle(1));
            entity.InitializeAI();
            entity.Spawn();
        }, false);
        // Sorts the single sequence itself rather than passing the array to SortSequence.
        _node.sequences[0].Sort();
    }
}
