/*
 * Base for player weapons. It holds the isInAction and isFireAction flags that subclasses check
 * before starting a shot or reload, the onOutOfAmmo callback, and a hand-pose blend. Shoot and
 * Reload here only raise OnOutOfAmmo when the weapon is empty; subclasses call them first, then
 * start their own coroutines. ActiveBattleState re-enables the component, so Update moves lerp
 * toward 1 or 0 and feeds it to the animator's Hand value.
 */
using TalteBex;
using UnityEngine;
using CG = UnityEngine.UI.Graphic;

public class WeaponPlayer : Weapon
{
    protected const float OUT_OF_AMMO_DELAY = 0.5f;
    public System.Action onOutOfAmmo;
    public UnityEngine.UI.Text ammoUI;
    public UnityEngine.UI.Shadow ammoUIShadow;
    protected bool isInAction;
    [SerializeField]
    private bool isInfiniteAmmo;
	protected bool isFireAction;
    bool battleState;
    protected float lerp;
    protected float speed = 0.2f;

	public bool IsInfiniteAmmo { get { return isInfiniteAmmo; } set { isInfiniteAmmo = value; } }
	public bool IsFireAction { get { return isFireAction; } set { this.isFireAction = value; } }

    public virtual WeaponPlayerAimProperty GetAimProperty ()
    {
        return new WeaponPlayerAimProperty (0, 1, 0, 0);
    }

    public virtual void ForceStopWeaponAction ()
    {
        isInAction = false;
        IsFireAction = false;
    }

    public virtual void Pickup ()
    {
        animator.SetTrigger ("Pick");
        animator.SetFloat ("Hand", 0);
    }

	public virtual void ActiveBattleState (bool _state)
    {
        battleState = _state;
        enabled = true;
    }

    public virtual void OnOutOfAmmo ()
    {
        if (onOutOfAmmo != null) 
            onOutOfAmmo.Invoke ();
    }

	public virtual void Shoot (System.Func<BulletHitPoint> _hitEvent)
    {
        if (IsOutOfAmmo ()) 
            OnOutOfAmmo ();
    }

	public virtual void Reload ()
    {
        if (IsOutOfAmmo ()) 
            OnOutOfAmmo ();
    }

    void Update ()
    {
        // With speed 0.2, lerp goes from 0 to 1 in 0.2 s. Update then disables itself until
        // ActiveBattleState runs again.
        if (battleState) lerp += Time.deltaTime / speed;
        else lerp -= Time.deltaTime / speed;
        if (lerp < 0) { lerp = 0; enabled = false; }
        if (lerp > 1) { lerp = 1; enabled = false; }
        animator.SetFloat("Hand", lerp);
    }
}
