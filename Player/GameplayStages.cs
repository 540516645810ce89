using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Layers = UnityConstants.Layers;

/// <summary>
/// The stage prefabs that GameplayInitializer loads from Resources: a StageManager with as many
/// StageSequences as its SequenceStageN fills, each with the player nodes, AI nodes, bunkers and
/// links its waves use, laid out plainly along +z; and the StageCustomEntity with the hand-placed
/// entities and positions at the indices the stage reads.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// How many AI nodes each sequence of a stage indexes (listNodeAI), by sequence.
    /// </summary>
    static readonly int[][] stageAINodes =
    {
        new[] { 0, 3, 6, 0, 7, 5, 4, 2, 0, 0 },
        new[] { 0, 8, 0, 6, 0, 5, 0, 0, 8, 8, 0, 6, 9, 0, 12, 3, 5, 7, 0, 6, 0, 8, 0, 4, 6, 4, 0, 7, 6, 4, 0, 0 },
        new[] { 0, 6, 6, 0, 8, 6, 7, 0, 6, 0, 6, 7, 6, 0, 6, 0, 10, 8, 9, 0, 7, 0, 11, 0, 8, 12, 1, 0 },
        new[] { 0, 13, 18, 10, 0, 21, 3, 2, 27, 0, 5, 0, 0 },
    };

    /// <summary>
    /// Stage 1's first nodes stand where its tutorial sends the player: (0, 0, 28), then
    /// (35, 0, 21); the rest go on along +z.
    /// </summary>
    static readonly Vector3[] stage1Nodes =
    {
        new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 28f), new Vector3(35f, 0f, 21f), new Vector3(35f, 0f, 45f),
        new Vector3(35f, 0f, 65f), new Vector3(35f, 0f, 85f), new Vector3(35f, 0f, 105f), new Vector3(35f, 0f, 130f),
        new Vector3(35f, 0f, 155f), new Vector3(35f, 0f, 175f),
    };

    /// <summary>
    /// Stage 2 hands out pickups at fixed points: sequence 2 an RPG at (27.5, 0.5, 73), sequence
    /// 5 a rifle at (142.5, 0.5, 110.5), sequence 12 two rifles around (62.5, -5.8, 270). Its
    /// nodes run from one such point to the next, each five metres short of its pickups.
    /// </summary>
    static readonly KeyValuePair<int, Vector3>[] stage2Keys =
    {
        new KeyValuePair<int, Vector3>(0, new Vector3(0f, 0f, 0f)),
        new KeyValuePair<int, Vector3>(2, new Vector3(27.5f, 0f, 68f)),
        new KeyValuePair<int, Vector3>(5, new Vector3(142.5f, 0f, 105.5f)),
        new KeyValuePair<int, Vector3>(12, new Vector3(62.5f, 0f, 265f)),
    };

    static Vector3 SequencePosition(int _stage, int _sequence)
    {
        if (_stage == 1)
            return stage1Nodes[_sequence];
        if (_stage != 2)
            return new Vector3(0f, 0f, 20f * _sequence);
        for (int i = 1; i < stage2Keys.Length; i++)
        {
            if (_sequence <= stage2Keys[i].Key)
            {
                KeyValuePair<int, Vector3> from = stage2Keys[i - 1], to = stage2Keys[i];
                return Vector3.Lerp(from.Value, to.Value, (float)(_sequence - from.Key) / (to.Key - from.Key));
            }
        }
        KeyValuePair<int, Vector3> last = stage2Keys[stage2Keys.Length - 1];
        return last.Value + new Vector3(0f, 0f, 20f * (_sequence - last.Key));
    }

    /// <summary>
    /// Registers the two prefabs of stage _stage under Stages/Stage0N and Stages/Stage0NEntity.
    /// </summary>
    static void RegisterStage(int _stage)
    {
        string path = "Stages/Stage0" + _stage;
        if (Resources.Load<StageManager>(path) != null)
            return;
        SequenceData data;
        switch (_stage)
        {
            case 1: data = ScriptableObject.CreateInstance<SequenceStage1>(); break;
            case 2: data = ScriptableObject.CreateInstance<SequenceStage2>(); break;
            case 3: data = ScriptableObject.CreateInstance<SequenceStage3>(); break;
            default: data = ScriptableObject.CreateInstance<SequenceStage4>(); break;
        }
        Build.Set(data, "score", new SequenceData.StageScore
        {
            timeScoreCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f),
            minTime = 120f,
            maxTime = 600f,
            minTimeScore = 0,
            maxTimeScore = 5000,
            KillStreakScoreCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f),
            minKillStreak = 1f,
            maxKillStreak = 30f,
            minKillStreakScore = 0,
            maxKillStreakScore = 3000,
            deathScorePenalty = 1000,
            damageScoreMultiplier = 1f,
            scoreRankS = 12000,
            scoreRankA = 9000,
            scoreRankB = 6000,
            scoreRankC = 3000,
            scoreRankD = 0,
        });
        Engine.RegisterResource(path, StageLayout(_stage, data));
        Engine.RegisterResource(path + "Entity", StageEntities(_stage));
    }

    static GameObject StageLayout(int _stage, SequenceData _data)
    {
        return Build.Prefab("Stage0" + _stage, root =>
        {
            var manager = root.AddComponent<StageManager>();
            manager.stageEvent = root.AddComponent<StageSequenceEvent>();
            manager.sequenceData = _data;
            int[] aiNodes = stageAINodes[_stage - 1];
            for (int s = 0; s < aiNodes.Length; s++)
            {
                // Stage 4's last boss walks the player between three nodes of its sequence.
                int playerNodes = _stage == 4 && s == 10 ? 3 : 1;
                manager.stageSequences.Add(Sequence(root.transform, _stage, s, playerNodes, aiNodes[s]));
            }
            for (int s = 0; s + 1 < aiNodes.Length; s++)
                Link(manager.stageSequences[s], manager.stageSequences[s + 1]);
            BossPaths(_stage, manager.stageSequences);
            manager.activeNodePlayer = manager.stageSequences[0].listNodePlayer[0];
        });
    }

    static StageSequence Sequence(Transform _parent, int _stage, int _id, int _playerNodes, int _aiNodes)
    {
        var sequence = Build.Add<StageSequence>("Sequence" + _id, _parent, SequencePosition(_stage, _id));
        sequence.ID = _id;
        sequence.listNodePlayer = new StageNodePlayer[_playerNodes];
        for (int i = 0; i < _playerNodes; i++)
            sequence.listNodePlayer[i] = PlayerNode(sequence, i);
        sequence.listNodeAI = new StageNodeAI[_aiNodes];
        sequence.listBunker = new EntityEnemyBunker[_aiNodes];
        for (int i = 0; i < _aiNodes; i++)
        {
            // Spawn points stand in rows of nine ahead of the player, the first straight ahead and
            // the next ones to either side, each leading to a cover node five metres nearer,
            // behind its own bunker.
            float x = (i % 9 + 1) / 2 * (i % 2 == 1 ? 2.5f : -2.5f);
            float z = 15f + 4f * (i / 9);
            StageNodeAI cover = AINode("Cover" + _id + "_" + i, sequence.transform, new Vector3(x, 0f, z - 5f));
            sequence.listBunker[i] = EnemyBunker(cover);
            StageNodeAI spawn = AINode("Spawn" + _id + "_" + i, sequence.transform, new Vector3(x, 0f, z));
            Build.Set(spawn, "link", new[] { cover });
            spawn.bunker = cover.bunker;
            sequence.listNodeAI[i] = spawn;
        }
        return sequence;
    }

    static StageNodeAI AINode(string _name, Transform _parent, Vector3 _position)
    {
        return Build.Object(_name, _parent, _position, Layers.Object).AddComponent<StageNodeAI>();
    }

    /// <summary>
    /// The bunker of a cover node: a low wall a metre nearer the player, hurt only by
    /// explosions; its collider is on while its sequence runs.
    /// </summary>
    static EntityEnemyBunker EnemyBunker(StageNodeAI _node)
    {
        GameObject go = _node.gameObject;
        var bunker = go.AddComponent<EntityEnemyBunker>();
        var box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.5f, -1f);
        box.size = new Vector3(1.6f, 1f, 0.4f);
        box.enabled = false;
        var hit = go.AddComponent<EntityHitEvent>();
        hit.entity = bunker;
        Build.Set(hit, "isBody", true);
        bunker.colliders = new Collider[] { box };
        bunker.audioClips = new AudioClip[1];
        bunker.stat = EntityEnemyBunker.GetDefaultStat();
        _node.bunker = bunker;
        return bunker;
    }

    /// <summary>
    /// A node the player taps to move to: a lit pad on the UI layer with the bunker in front of
    /// it; moving there sets the scene area of its sequence and node.
    /// </summary>
    static StageNodePlayer PlayerNode(StageSequence _sequence, int _index)
    {
        string name = _index == 0 ? "Node" + _sequence.ID : "Node" + _sequence.ID + "_" + _index;
        GameObject go = Build.Object(name, _sequence.transform, new Vector3(_index == 2 ? -4f : 4f * _index, 0f, 0f), Layers.UI);
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(1.5f, 0.2f, 1.5f);
        var node = go.AddComponent<StageNodePlayer>();
        node.ID = _index;
        node.nodeCollider = box;
        node.stageSequence = _sequence;
        node.nodeLight = Build.Add<RenderBase>("Light", go.transform);
        node.nodeLight.animator = node.nodeLight.gameObject.AddComponent<Animator>();
        node.nodeLight.renderObjects = new[] { Build.Object("Glow", node.nodeLight.transform) };
        node.visibleHandler = go.AddComponent<StageNodeVisibleHandler>();
        node.visibleHandler.enabled = false;
        var area = go.AddComponent<SceneAreaProperty>();
        Build.Set(area, "sequenceID", _sequence.ID);
        Build.Set(area, "playerNodeID", _index);
        node.onPlayerMoveToNode = new UnityEvent();
        node.onPlayerMoveToNode.AddListener(area.SetSceneArea);
        var ui = go.AddComponent<VRUserInterface>();
        ui.colliderArea = box;
        ui.OnTap = new UnityEvent();
        ui.OnTap.AddListener(node.OnVRTap);
        ui.OnOver = new UnityEvent();
        ui.OnOver.AddListener(node.OnVRGaze);
        ui.OnExit = new UnityEvent();
        ui.OnExit.AddListener(node.OnVRExit);

        // On the player's layer, so the player's own shots and blasts pass it by while the
        // enemies' blasts wear it down.
        GameObject wall = Build.Object("Bunker", go.transform, new Vector3(0f, 0.5f, 1f), Layers.Player);
        wall.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1f, 0.4f);
        var bunker = wall.AddComponent<EntityPlayerBunker>();
        bunker.audioClips = new AudioClip[1];
        bunker.stat = EntityPlayerBunker.GetDefaultStat();
        var hit = wall.AddComponent<EntityHitEvent>();
        hit.entity = bunker;
        Build.Set(hit, "isBody", true);
        node.bunker = bunker;
        return node;
    }

    /// <summary>
    /// Once _from's waves are over, the first node of _to lights up, and arrows run along the
    /// path between them.
    /// </summary>
    static void Link(StageSequence _from, StageSequence _to)
    {
        _from.linkNodeSequences = new[] { _to.listNodePlayer[0] };
        var arrows = Build.Add<ArrowEffector>("Arrows" + _from.ID, _from.transform);
        arrows.path = Build.Add<WaypointPath>("Path", arrows.transform);
        arrows.path.curve = false;
        arrows.path.loop = false;
        arrows.path.waypoint.elements = new[] { _from.listNodePlayer[0].transform, _to.listNodePlayer[0].transform };
        _from.linkWaypointEffector = new[] { arrows };
    }

    /// <summary>
    /// The StageCustomEntity of a stage: stage 1's tutorial barrel in front of the first node,
    /// the bosses' prefabs its boss waves copy, the napalm decoys and bombs the helicopters use
    /// where they stand, and the bosses' positions.
    /// </summary>
    static GameObject StageEntities(int _stage)
    {
        return Build.Prefab("Stage0" + _stage + "Entity", root =>
        {
            var custom = root.AddComponent<StageCustomEntity>();
            switch (_stage)
            {
                case 1:
                    custom.customEntity = new EntityBase[] { Prefab<EntitySphere>(BossSphere()), null, Barrel(root) };
                    break;
                case 2:
                    custom.customEntity = new EntityBase[] { null, null, Prefab<EntityBossTank>(BossTank()) };
                    break;
                case 3:
                    custom.customEntity = new EntityBase[] { Prefab<EntityBossDroneHelicop>(BossHelicopter()), Decoy(root), Napalm(root) };
                    break;
                default:
                    custom.customEntity = new EntityBase[]
                    {
                        Prefab<EntityBossDronePlane>(BossPlane()), Prefab<EntitySphereHealer>(SphereHealer()), Prefab<EntitySphereAttacker>(SphereAttacker()),
                        Prefab<EntitySphere>(BossSphere()), Prefab<EntityBossTank>(BossTank()), Prefab<EntityBossDroneHelicop>(BossHelicopter()),
                        Decoy(root), Napalm(root), Decoy(root), Napalm(root),
                    };
                    break;
            }
            Vector3[] positions = BossPositions(_stage);
            custom.customPosition = new Transform[positions.Length];
            for (int i = 0; i < positions.Length; i++)
                custom.customPosition[i] = Build.Object("Position" + i, root.transform, positions[i]).transform;
        });
    }

    /// <summary>
    /// The entity of a boss prefab, which a custom entity slot refers to as the inspector would.
    /// </summary>
    static EntityBase Prefab<T>(GameObject _prefab) where T : EntityBase
    {
        return _prefab.GetComponent<T>();
    }

    /// <summary>
    /// Stage 1's tutorial barrel, eight metres straight ahead of the first node at eye height.
    /// </summary>
    static EntityBase Barrel(GameObject _root)
    {
        GameObject go = Build.Object("Barrel", _root.transform, new Vector3(0f, GameplayManager.PlayerOffset.y, 8f), Layers.Object);
        go.AddComponent<SphereCollider>().radius = 0.5f;
        var barrel = go.AddComponent<EntityBarrel>();
        barrel.stat = barrel.DefaultEntityStat();
        barrel.audioClips = new AudioClip[1];
        var hit = go.AddComponent<EntityHitEvent>();
        hit.entity = barrel;
        Build.Set(hit, "isBody", true);
        Build.Set(barrel, "weapon", EnemyWeapon(go.transform, Vector3.zero, 50f, WeaponType.Explosion));
        Build.Set(barrel, "explodeMask", (LayerMask)PlayerExplodeMask);
        go.SetActive(false);
        return barrel;
    }
}
