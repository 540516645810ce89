/*
 * Feeds a soldier's Animator and AimIK solver. Public calls set the Turn and Move floats, fire the
 * Shoot, Throw and death triggers, and set the aim flag. Update eases the IK position weight
 * toward 1 or 0 each frame from that flag, while ForceAim jumps to the target weight at once.
 */
using RootMotion.FinalIK;
using UnityEngine;
using TalteBex;

public class EntityAnimationSoldier : CacheBehaviour
{
	public enum DeadAnimationType
	{
		Default, FrontHeadshot, BackHeadShot, FrontBody, BackBody, Sit
	}
	const float AIM_WEIGHT_SMOOTH = 2;

	[SerializeField]
	Animator anim;
	[SerializeField]
	AimIK aimik;

	bool isAim;
	float aimWeight;
	float velocityAim;

	/// <summary>
	/// You are not allow to use turn smooth in FinalIK alghorim. Instead I gonna use this to clamp value and send to Animator manually.
	/// </summary>
	/// <param name="_speed"> Clamp value from -180 to 180, as coefficient. </param>
	public void Face(float _speed)
	{
		// Turn is clamped to -180..180, so for example 250 becomes 180.
		anim.SetFloat("Turn", Clamp(-180, 180, _speed));
	}

	public void Move(float _speed)
	{
		// Move is clamped to 0..7.
		anim.SetFloat("Move", Clamp(0, 7, _speed));
	}

	public void Dead()
	{
		aimik.solver.SetIKPositionWeight(0);
		// Integer Random.Range excludes 5, so the type is 1 to 4, never Default or Sit.
		anim.SetInteger("DeadType", Random.Range(1, 5));
		anim.SetTrigger("Dead");
	}

	public void Dead(DeadAnimationType _type)
	{
		aimik.solver.SetIKPositionWeight(0);
		anim.SetInteger("DeadType", (int)_type);
		anim.SetTrigger("Death");
	}

	public void Shoot()
	{
		anim.SetTrigger("Shoot");
	}

	public void Throw()
	{
		anim.SetTrigger("Throw");
	}

	public void Sit(bool _isSit)
	{
		// Sitting lowers aim and standing raises it, both eased in by Update.
		if(_isSit)
		{
			Aim(false);
		}
		else
		{
			Aim(true);
		}
		anim.SetBool("Sit", _isSit);
	}

	public void Hit()
	{
	}

	public void SetTarget(Transform _target)
	{
		aimik.solver.target = _target;
	}

	public void Aim(bool _isAim)
	{
		isAim = _isAim;
	}

	private void Update()
	{
		if(isAim)
		{
			aimWeight = Mathf.SmoothDamp(aimWeight, 1, ref velocityAim, AIM_WEIGHT_SMOOTH * Time.deltaTime);
		}
		else
		{
			aimWeight = Mathf.SmoothDamp(aimWeight, 0, ref velocityAim, AIM_WEIGHT_SMOOTH * Time.deltaTime);
		}
		aimik.solver.SetIKPositionWeight(aimWeight);
	}

	public void ForceAim(bool _isAim)
	{
		Aim(_isAim);
		aimWeight = _isAim ? 1 : 0;
		aimik.solver.SetIKPositionWeight(aimWeight);
	}

	/// <summary>
	/// Argument order is min, max, then value.
	/// </summary>
	private float Clamp(float _min, float _max, float _value)
	{
		if (_value < _min)
			return _min;
		if (_value > _max)
			return _max;
		return _value;
	}
}
