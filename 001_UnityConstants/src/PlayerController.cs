/*
 * Player entity for a VR shooter. Each frame it eases the duck offset, points the hit indicator at
 * the last attacker, regenerates health after a quiet period, and maps input to shooting, ducking
 * and reloading by controller mode. Shots are resolved by a raycast along the player's forward
 * with random spread taken from the weapon's shake. Incoming damage goes through DealDamage, where
 * ducking behind a live bunker blocks non-piercing hits. Accepted hits update stats, sound, blood
 * and the health screen through shared singletons.
 */
using UnityEngine;
using System;
using TalteBex;

public class PlayerController : EntityPlayer
{

    public static Vector3 PlayerTargetOffset = new Vector3(0, -0.2f, 0);

    /// <summary>
    /// Used as a rate, 6 health per second, once hitTime (reset to HIT_TIME seconds on each hit)
    /// has run out.
    /// </summary>
    private const float REGENERATE_TIME = 6f;
    private const float HIT_TIME = 4f;

    /// <summary>
    /// In single-button modes, a press held at least DUCK_TIME seconds ducks and reloads, and a
    /// shorter press fires on release.
    /// </summary>
    private const float DUCK_TIME = 0.35f;
    private const float DUCK_LENGTH = 0.5f;
    private const float DUCK_SPEED = 20f;

    [Header("VR control")]
    public Transform duckTransform;

    [Header("Line of fire control")]
    public Transform crosshair;
    public LayerMask layermask;

    [Header("Weapon")]
    public PlayerWeapon playerWeapon;
    public PlayerHitListener playerHit;
    public PoolList poolPlayerWarning;

    [SerializeField] private PlayerAlertEvade alertEvade;

    private Ray ray;
    private RaycastHit raycastHit;
    private BulletHitPoint currentHitPoint;
    private Vector3 lastHitPosition;
    private Vector3 lastWarnPosition;
    private VRCamera vrCamera;
    private VRGameplayHealthEffect vrGameplay;

    private bool isRayHit;

    private float duckTime = 0f;
    private float hitTime = 0f;

    public float length = 100f;
    public bool controlable = true;
    public bool isDucking { get; private set; }
    [HideInInspector] public StageNodePlayer activeNode;

    void Start()
    {
        vrCamera = Singleton<VRCamera>.Instance;
        vrGameplay = CacheBehaviourInstance<VRGameplayHealthEffect>.Instance;
        vrGameplay.UpdateHealth(1f);
        playerHit.Hide();
    }

    void Update()
    {
        // These run before the dead or control check, so the duck pose still eases back and the
        // hit indicator keeps turning after control is lost.
        UpdateDuck();
        UpdateHit();
        UpdateRegeneration();

        if (IsDead || !controlable)
        {
            this.isDucking = false;
            return;
        }

        switch (GameOption.ControllerMode)
        {
        default:
            // Example: a tap released after 0.2 s shoots; holding 0.35 s or more calls DuckReload
            // each frame, which acts once, and the release then stands without shooting. The
            // GearVR branch is identical.
            if (Input.GetKey(GameOption.KeyMono))
            {
                this.duckTime += Time.deltaTime;
            }
            if (Input.GetKeyUp(GameOption.KeyMono))
            {
                if (this.duckTime < DUCK_TIME)
                {
                    Shoot();
                }
                this.duckTime = 0;
                Stand();
            }
            if (this.duckTime >= DUCK_TIME)
            {
                DuckReload();
            }
            break;

        case GameOption.GameControllerMode.GearVR:
            if (Input.GetKey(GameOption.KeyMono))
            {
                this.duckTime += Time.deltaTime;
            }
            if (Input.GetKeyUp(GameOption.KeyMono))
            {
                if (this.duckTime < DUCK_TIME)
                {
                    Shoot();
                }
                this.duckTime = 0;
                Stand();
            }
            if (this.duckTime >= DUCK_TIME)
            {
                DuckReload();
            }
            break;

        case GameOption.GameControllerMode.Joystick:
            // Separate keys: duck is held, reload fires on press, and shooting repeats every frame
            // while held unless ducking. IsFireAction follows the held trigger even while ducking.
            // The phone controller mode uses the same mapping.
            if (Input.GetKey(GameOption.KeyDuck))
            {
                Duck();
            }
            else
            {
                Stand();
            }
            if (Input.GetKeyDown(GameOption.KeyReload))
            {
                Reload();
            }
            if (Input.GetKey(GameOption.KeyShoot))
            {
                if (!isDucking)
                {
                    Shoot();
                }
                playerWeapon.currentWeapon.IsFireAction = true;
            }
            if (Input.GetKeyUp(GameOption.KeyShoot))
            {
                playerWeapon.currentWeapon.IsFireAction = false;
            }
            break;

        case GameOption.GameControllerMode.PhoneController:
            if (Input.GetKey(GameOption.KeyDuck))
            {
                Duck();
            }
            else
            {
                Stand();
            }
            if (Input.GetKeyDown(GameOption.KeyReload))
            {
                Reload();
            }
            if (Input.GetKey(GameOption.KeyShoot))
            {
                if (!isDucking)
                {
                    Shoot();
                }
                playerWeapon.currentWeapon.IsFireAction = true;
            }
            if (Input.GetKeyUp(GameOption.KeyShoot))
            {
                playerWeapon.currentWeapon.IsFireAction = false;
            }
            break;
        }
    }

    void UpdateDuck()
    {
        if (this.isDucking)
        {
            // Lerp with DUCK_SPEED × deltaTime moves a fraction of the remaining distance each
            // frame (about a third at 60 fps), easing toward 0.5 units down or back to zero.
            this.duckTransform.localPosition = Vector3.Lerp(this.duckTransform.localPosition, Vector3.down * DUCK_LENGTH, DUCK_SPEED * Time.deltaTime);
        }
        else
        {
            this.duckTransform.localPosition = Vector3.Lerp(this.duckTransform.localPosition, Vector3.zero, DUCK_SPEED * Time.deltaTime);
        }
    }

    void UpdateHit()
    {
        this.playerHit.Look(this.lastHitPosition);
    }

    private void UpdateRegeneration()
    {
        if (IsDead)
            return;

        // hitTime counts down every frame, so regeneration starts 4 seconds after the last
        // accepted hit. Example: 30 missing health refills in about 5 seconds.
        this.hitTime -= Time.deltaTime;
        if (this.hitTime < 0f)
        {
            if (this.stat.Health < this.stat.MaxHealth)
            {
                this.stat.Health += REGENERATE_TIME * Time.deltaTime;
                UpdateHealthScreen();
            }
        }
    }

    public void UpdateHealthScreen()
    {
        this.vrGameplay.SetHealth(stat.HealthPercent);
    }

    public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        // The active node is refreshed from the stage on every incoming hit.
        activeNode = Singleton<GameplayManager>.Instance.stage.activeNodePlayer;

        // Piercing weapons always reach the player. Other hits are blocked only while the player
        // is ducking at a node whose bunker exists and is still alive.
        if ((_weapon.type & WeaponType.Piercing) == WeaponType.Piercing)
        {
            DealDamageToPlayer(_entity, _weapon, _damageMultiplier);
        }
        else
        {
            if (isDucking)
            {
                if (activeNode.bunker != null)
                {
                    if (activeNode.bunker.IsDead)
                    {
                        DealDamageToPlayer(_entity, _weapon, _damageMultiplier);
                    }
                }
                else
                {
                    DealDamageToPlayer(_entity, _weapon, _damageMultiplier);
                }
            }
            else
            {
                DealDamageToPlayer(_entity, _weapon, _damageMultiplier);
            }
        }
    }

    private void DealDamageToPlayer(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
    {
        // Dead or immune players are not affected at all, and the hit is not counted.
        if (IsDead)
            return;

        if (IsImmune)
            return;

        // A hit is counted, breaks the kill streak and restarts the regeneration delay before base
        // damage applies.
        Singleton<GameplayManager>.Instance.gameplayStat.AddPlayerHit(1);
        Singleton<GameplayManager>.Instance.gameplayStat.ResetKillSteak();
        Singleton<AudioManager>.Instance.Play(audioClips[0], transform.position, GameAudioCategory.NoPitch);

        this.lastHitPosition = _entity.transform.position;
        this.playerHit.Show(_weapon.stat.Damage);
        this.playerHit.Look(this.lastHitPosition);
        Singleton<GameplayManager>.Instance.bulletTrail.HitPlayer(transform.position, playerHit.hitListener.forward);
        CacheBehaviourInstance<VRGameplayBloodEffect>.Instance.SetBlood(this.playerHit.CalculateBloodPos(), 0.6f);
        hitTime = HIT_TIME;
        
        base.DealDamage(_entity, _weapon, _damageMultiplier);
        // The health screen is refreshed after base.DealDamage has changed stat.
        UpdateHealthScreen();
    }

    public override void OnEntityDamage(float _damage)
    {
        base.OnEntityDamage(_damage);
        // Rounded to whole points for the stat total; for example, 12.6 adds 13.
        Singleton<GameplayManager>.Instance.gameplayStat.AddPlayerDamage(Mathf.RoundToInt(_damage));
    }

    public void Warn(EntityBase _entity, float _time = 1f)
    {
        // Each warning takes a listener from the pool and aims it at the attacking entity.
        var listener = poolPlayerWarning.Pick<PlayerWarningListener>();
        listener.Show(_entity.transform, _time);
    }

    public void StartEvade()
    {
        this.alertEvade.Show();
    }

    public void EndEvade()
    {
        this.alertEvade.Hide();
    }

    public void Shoot()
    {
        // No shot while the VR camera reports interaction; GetBulletHit is handed to the weapon to
        // resolve the shot.
        if (!vrCamera.IsInteract)
        {
            playerWeapon.currentWeapon.Shoot(GetBulletHit);
        }
    }

    public void Duck()
    {

        if (this.isDucking)
            return;

        if (!vrCamera.IsInteract)
        {
            this.isDucking = true;
            this.playerWeapon.SetBattleState(false);
        }
    }

    public void DuckReload()
    {

        // Returning early once ducked means a held button reloads only once per press.
        if (this.isDucking)
            return;

        if (!vrCamera.IsInteract)
        {
            this.isDucking = true;
            this.playerWeapon.SetBattleState(false);
            Reload();
        }
    }

    public void Reload()
    {
        playerWeapon.currentWeapon.ForceStopWeaponAction();
        playerWeapon.currentWeapon.Reload();
    }

    public void Stand()
    {
        // Battle state is restored only when leaving a duck, so the per-frame Stand calls in
        // joystick mode do nothing while standing.
        if (!this.isDucking)
            return;

        this.isDucking = false;
        this.playerWeapon.SetBattleState(true);
    }

    private BulletHitPoint GetBulletHit()
    {
        // Spread is forward plus a random unit vector scaled by ShakeAmount; a shake of 5 gives
        // 0.05. Shake is raised after the ray, so each shot widens the next one.
        this.ray = new Ray(transform.position, transform.forward + UnityEngine.Random.onUnitSphere * playerWeapon.ShakeAmount);
        isRayHit = Physics.Raycast(ray, out raycastHit, length, layermask);
        playerWeapon.Shake();

        // A weak spot triggers aim hit feedback and clip 2, and any other EntityHitEvent plays
        // clip 1. A miss returns the crosshair position with a zero normal and isHit false, so the
        // trail still has an end point.
        if (isRayHit)
        {
            var weak = raycastHit.transform.GetComponent<EntityHitEvent>();
            if (weak != null)
            {
                if (weak.IsWeakSpot)
                {
                    playerWeapon.Hit();
                    PlaySound(audioClips[2], 0);
                }
                else
                {
                    PlaySound(audioClips[1], 0);
                }
            }
            return new BulletHitPoint(playerWeapon.currentWeapon.front.position, raycastHit.point, raycastHit.normal, weak, true);
        }

        return new BulletHitPoint(playerWeapon.currentWeapon.front.position, crosshair.position, Vector3.zero, null, false);
    }

}

/// <summary>
/// Shot result from the weapon front to the impact or the crosshair; hitEvent is null when no
/// EntityHitEvent was struck.
/// </summary>
public struct BulletHitPoint
{

    public Vector3 from;
    public Vector3 to;
    public Vector3 normal;
    public EntityHitEvent hitEvent;
    public bool isHit;

    public BulletHitPoint(Vector3 _from, Vector3 _to, Vector3 _normal, EntityHitEvent _hitEvent, bool _isHit)
    {
        this.from = _from;
        this.to = _to;
        this.normal = _normal;
        this.hitEvent = _hitEvent;
        this.isHit = _isHit;
    }

}
