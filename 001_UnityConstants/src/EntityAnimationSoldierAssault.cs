/*
 * Blends an assault soldier's Animator Speed and Direction through a small state machine of idle,
 * move and dead states. Public Play calls switch state and set a turn request. Each Update runs
 * the current state's update, which steps speed and direction by frame time, then writes both to
 * the Animator. Entering idle raises the AimIK weight to 1, and entering dead drops it to 0.
 */
using RootMotion.FinalIK;
using UnityEngine;
using TalteBex;

public class EntityAnimationSoldierAssault : CacheBehaviour
{
	public enum AnimationTurn
	{
		None, Left, Right
	}
	const float WEIGHT_SPEED = 4;

	[SerializeField]
	Animator anim;
	[SerializeField]
	Recoil recoil;
	[SerializeField]
	AimIK aimik;
	[SerializeField]
	float moveSpeed = 1;
	[SerializeField]
	float turnSpeed = 1;

	/// <summary>
	/// turnState is read only by the idle update, while the move and dead updates always steer
	/// direction back to center.
	/// </summary>
	AnimationTurn turnState;
	float weightIK;
	float speed;
	float direction;

	public FiniteStateMachine<EntityAnimationSoldierAssault> animationState = new FiniteStateMachine<EntityAnimationSoldierAssault>();
	public EntityIdleState idleState = new EntityIdleState();
	public EntityMoveState moveState = new EntityMoveState();
	public EntityDeadState deadState = new EntityDeadState();

	private void Awake()
	{
		turnState = AnimationTurn.None;
		animationState.Setup(this, idleState);
	}

	public void PlayRecoil(float magnitude = 1)
	{
		recoil.Fire(magnitude);
	}

	public void PlayIdle()
	{
		// Turn and idle requests change state only when not already idle, so the idle enter step
		// is not repeated. The turn side is set either way.
		if(!animationState.IsRunningOnState(idleState))
		{
			animationState.ChangeState(idleState);
		}
		turnState = AnimationTurn.None;
	}

	public void PlayTurnLeft()
	{
		if (!animationState.IsRunningOnState(idleState))
		{
			animationState.ChangeState(idleState);
		}
		turnState = AnimationTurn.Left;
	}

	public void PlayTurnRight()
	{
		if (!animationState.IsRunningOnState(idleState))
		{
			animationState.ChangeState(idleState);
		}
		turnState = AnimationTurn.Right;
	}

	public void PlayMoving()
	{
		animationState.ChangeState(moveState);
		turnState = AnimationTurn.None;
	}

	public void PlayDead()
	{
		animationState.ChangeState(deadState);
		anim.SetBool("Death", true);
	}

	/// <summary>
	/// Revive clears the death flag and restores the IK weight but leaves the machine in deadState
	/// until a later Play call switches it.
	/// </summary>
	public void PlayRevive()
	{
		anim.SetBool("Death", false);
		aimik.solver.SetIKPositionWeight(1);
	}

	public void PlayHit()
	{
		anim.SetTrigger("Hit");
	}

	public void SetTargetPosition(Transform _target)
	{
		aimik.solver.target = _target;
	}

	private void Update()
	{
		animationState.Update();
		SetValueToAnimator();
	}

	private void StartIdle()
	{
		aimik.solver.SetIKPositionWeight(1);
	}

	private void UpdateIdle()
	{
		// Speed steps without clamping, so it can finish slightly past its bound. For example,
		// 0.03 with moveSpeed 1 and a 0.05 s frame becomes -0.02.
		if (speed > 0)
		{
			speed -= Time.deltaTime * moveSpeed;
		}
		SetDirection(turnState);
	}

	private void UpdateMove()
	{
		if (speed < 1)
		{
			speed += Time.deltaTime * moveSpeed;
		}
		SetDirection(AnimationTurn.None);
	}

	private void StartDead()
	{
		aimik.solver.SetIKPositionWeight(0);
	}

	private void UpdateDead()
	{
		if (speed > 0)
		{
			speed -= Time.deltaTime * moveSpeed;
		}
		SetDirection(AnimationTurn.None);
	}

	private void SetValueToAnimator()
	{
		anim.SetFloat("Speed", speed);
		anim.SetFloat("Direction", direction);
	}

	/// <summary>
	/// Left and Right push direction toward -1 and 1. With no turn, direction moves toward 0 and
	/// snaps to exactly 0 once it is within 0.05, which keeps it from stepping back and forth
	/// across center.
	/// </summary>
	private void SetDirection(AnimationTurn _turn)
	{
		if(_turn == AnimationTurn.Left)
		{
			if (direction > -1)
			{
				direction -= Time.deltaTime * turnSpeed;
			}
		}
		else if(_turn == AnimationTurn.Right)
		{
			if (direction < 1)
			{
				direction += Time.deltaTime * turnSpeed;
			}
		}
		else
		{
			if (direction > 0.05f)
			{
				direction -= Time.deltaTime * turnSpeed;
			}
			else if(direction < -0.05f)
			{
				direction += Time.deltaTime * turnSpeed;
			}
			else
			{
				direction = 0;
			}
		}
	}

	private float Clamp01(float _value)
	{
		if (_value > 1)
			return 1;
		if (_value < 0)
			return 0;
		return _value;
	}

	public class EntityIdleState : FiniteStateBehaviour<EntityAnimationSoldierAssault>
	{
		public override void OnStateEnter(EntityAnimationSoldierAssault _entity)
		{
			_entity.StartIdle();
		}

		public override void OnStateUpdate(EntityAnimationSoldierAssault _entity)
		{
			_entity.UpdateIdle();
		}
	}

	public class EntityMoveState : FiniteStateBehaviour<EntityAnimationSoldierAssault>
	{
		public override void OnStateUpdate(EntityAnimationSoldierAssault _entity)
		{
			_entity.UpdateMove();
		}
	}

	public class EntityDeadState : FiniteStateBehaviour<EntityAnimationSoldierAssault>
	{
		public override void OnStateEnter(EntityAnimationSoldierAssault _entity)
		{
			_entity.StartDead();
		}

		public override void OnStateUpdate(EntityAnimationSoldierAssault _entity)
		{
			_entity.UpdateDead();
		}
	}
}
