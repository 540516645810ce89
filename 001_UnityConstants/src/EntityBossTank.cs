/*
 * Defines the boss tank enemy: its 800-health stat, the rule that only piercing weapons hurt it,
 * the score awarded on death, and a phased attack script. Set and SetAIValue must run before
 * InitializeAI, which builds the move, machine-gun, cannon, combined move-and-shoot, shield and
 * explosion tasks from the node, player and bullet-time values they supplied. ExecuteTask then
 * chooses tasks by health: machine gun above 90%, a mix weighted toward the cannon above 60%, then
 * faster move-and-shoot attacks, with shields once health is under 35%. When health is gone, it
 * runs the explosion. onTankMoving fires before each plain move.
 */
using System.Collections;
using UnityEngine;

public class EntityBossTank : EntityEnemy, IEntitySequence, IEntityTimeScaled
{
    public System.Action onSequenceRestart;
    public System.Action onTankMoving;
    [SerializeField] private ParticleHealthEffect healthParticle = default;
    [SerializeField] private Weapon weaponMachineGun = default;
    [SerializeField] private WeaponEnemyRay weaponCannonRay = default;
    [SerializeField] private Transform transfromMachineGunPosX = default;
    [SerializeField] private Transform transfromMachineGunPosY = default;
    [SerializeField] private Transform transfromCannonPosX = default;
    [SerializeField] private Transform transfromCannonPosY = default;
    [SerializeField] private Transform transfromCannonFront = default;
    [SerializeField] private ParticleSystem particleShootCannon = default;
    /// <summary>
    /// This array is handed whole to the shield task in InitializeAI.
    /// </summary>
    [SerializeField] private EntityEnergyShield[] shields = new EntityEnergyShield[2];
    private StageNodeAI node;
    private PlayerController player;
    private BulletTimeManager bulletTime;
    private EntityAIBossTankMove taskMove;
    private EntityAIBossTankShootMachineGun taskShootMachineGun;
    private EntityAIBossTankShootCannon taskShootCannon;
    private EntityAIBossTankMoveShoot taskMoveShootMachineGun;
    private EntityAIBossTankMoveShoot taskMoveShootCannon;
    private EntityAIDeployShield taskDeployShield;
    private EntityAIBossTankExplosion taskExplosion;
    private float currentTimeScale = 1f;

    public override void OnEntitySpawn()
    {
        base.OnEntitySpawn();
        // The stat is replaced on every spawn, so a respawned tank starts at full health.
        stat = DefaultEntityStat();
    }

    public override EntityStat DefaultEntityStat()
    {
        return new EntityStat(800f, 0f);
    }

    public void Set(StageNodeAI _node, PlayerController _player)
    {
        node = _node;
        player = _player;
        transform.position = _node.transform.position;
    }

    public void SetAIValue(BulletTimeManager _bulletTime, System.Action _onTankMoving)
    {
        bulletTime = _bulletTime;
        onTankMoving = _onTankMoving;
    }

    public override void InitializeAI()
    {
        base.InitializeAI();
        taskMove = new EntityAIBossTankMove(this, node);
        taskShootMachineGun = new EntityAIBossTankShootMachineGun(this, weaponMachineGun, player, transfromMachineGunPosX, transfromMachineGunPosY);
        taskShootCannon = new EntityAIBossTankShootCannon(this, weaponCannonRay, player, transfromCannonPosX, transfromCannonPosY, transfromCannonFront, bulletTime, particleShootCannon);
        // Both combined tasks share the single taskMove instance, so the MoveSpeed set in
        // ExecuteTask also applies to them.
        taskMoveShootMachineGun = new EntityAIBossTankMoveShoot(this, taskMove, taskShootMachineGun);
        taskMoveShootCannon = new EntityAIBossTankMoveShoot(this, taskMove, taskShootCannon);
        taskDeployShield = new EntityAIDeployShield(this, shields, audioClips[5], 1);
        taskExplosion = new EntityAIBossTankExplosion(this);
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        // Any weapon without the Piercing flag is ignored entirely, with no damage callback.
        if((_weapon.type & WeaponType.Piercing) == WeaponType.Piercing)
        {
            base.DealDamage(_entity, _weapon, _damageMultiplier);
        }
    }

    public override void OnEntityDamage(float _damage)
    {
        // onDamage runs before Damage is applied, so a listener sees the health as it was before
        // the hit.
        if (onDamage != null)
        {
            onDamage();
        }
        Damage(_damage);
        healthParticle.SetHealth(stat.HealthPercent);
    }

    public override void OnEntityDead()
    {
        // The score is recorded before base.OnEntityDead runs.
        TalteBex.Singleton<GameplayManager>.Instance.gameplayStat.AddScore(GameScoreConstant.ScoreBossTank);
        TalteBex.Singleton<VRGameplayScoreEffect>.Instance.Show(player.transform, transform, GameScoreConstant.ScoreBossTank, false);
        base.OnEntityDead();
    }

    public override IEnumerator ExecuteTask()
    {
        // Health is checked only between tasks, so each phase finishes its current task before
        // moving on.
        taskMove.MoveSpeed = 6f;
        taskShootMachineGun.ChargeTime = 2f;
        taskShootMachineGun.Round = 3;
        taskShootCannon.Round = 1;
        taskShootCannon.Delay = 1f;
        if (onTankMoving != null)
        {
            onTankMoving();
        }
        yield return StartAI(taskMove);
        while (stat.HealthPercent > 0.9f)
        {
            yield return StartAI(taskShootMachineGun);
            if (onTankMoving != null)
            {
                onTankMoving();
            }
            yield return StartAI(taskMove);
        }
        taskShootCannon.ChargeTime = 1f;
        // This single cannon shot makes the cannon the first attack of the phase when the phase is
        // entered above 60% health.
        if (stat.HealthPercent > 0.6f)
        {
            yield return StartAI(taskShootCannon);
            if (onTankMoving != null)
            {
                onTankMoving();
            }
            yield return StartAI(taskMove);
        }
        while (stat.HealthPercent > 0.6f)
        {
            // A value above 0.6 picks the machine gun about 40% of the time and the cannon about
            // 60%.
            if (Random.Range(0f, 1f) > 0.6f)
            {
                yield return StartAI(taskShootMachineGun);
            }
            else
            {
                yield return StartAI(taskShootCannon);
            }
            if (onTankMoving != null)
            {
                onTankMoving();
            }
            yield return StartAI(taskMove);
        }
        // The final phase uses harder settings: faster moves, shorter cannon charge and delay, and
        // more rounds per attack.
        taskMove.MoveSpeed = 8f;
        taskShootMachineGun.ChargeTime = 1f;
        taskShootMachineGun.Round = 5;
        taskShootCannon.Round = 4;
        taskShootCannon.ChargeTime = 0.5f;
        taskShootCannon.Delay = 0.8f;
        if (stat.HealthPercent > 0f)
        {
            yield return StartAI(taskMoveShootCannon);
            if (onTankMoving != null)
            {
                onTankMoving();
            }
            yield return StartAI(taskMove);
        }
        while (stat.HealthPercent > 0f)
        {
            if (Random.Range(0f, 1f) > 0.6f)
            {
                yield return StartAI(taskMoveShootMachineGun);
            }
            else
            {
                yield return StartAI(taskMoveShootCannon);
            }
            if (onTankMoving != null)
            {
                onTankMoving();
            }
            yield return StartAI(taskMove);
            // Checked after each move, so once health is under 35% a shield is deployed on every
            // loop.
            if(stat.HealthPercent < 0.35f)
            {
                yield return StartAI(taskDeployShield);
            }
        }
        yield return StartAI(taskExplosion);
    } 

    public void OnTimeScaleUpdate(float _timeScale)
    {
        currentTimeScale = _timeScale;
        // Only the animation speed is scaled here; the value is also stored in currentTimeScale.
        animator.speed = currentTimeScale;
    }

    public void OnSequenceRestart()
    {
        if (onSequenceRestart != null)
        {
            onSequenceRestart();
        }
    }
}
