/*
 * Spawn enables and shows the entity before raising onSpawn, and Despawn hides and disables it
 * before raising onDespawn. StartMove and StartFace keep their coroutines in separate fields so
 * StopMove and StopFace can stop them. Both routines scale speed through
 * GameplayCalculate.CalculateSpeed from current and starting progress, and feed that speed to the
 * soldier animation.
 */
using UnityEngine;
using System;
using System.Collections;

public class EntityLiving : EntityCreature
{
	public Action onSpawn, onDespawn;

	private Coroutine coroutineMove, coroutineFace;
	private bool isMoving, isFacing;

	public bool IsMoving { get { return isMoving; } }
	public bool IsFacing { get { return isFacing; } }

	public virtual void OnEntitySpawn()
	{
		if (onSpawn != null)
			onSpawn();
	}

	public virtual void OnEntityDespawn()
	{
		if (onDespawn != null)
			onDespawn();
	}

	public override void OnEntityEnable()
	{
		Enable();
		Show();
	}

	public override void OnEntityDisable()
	{
		Hide();
		Disable();
	}

	public void Spawn()
	{
		OnEntityEnable();
		OnEntitySpawn();
	}

	public void Despawn()
	{
		OnEntityDisable();
		OnEntityDespawn();
	}

	public Coroutine StartMove(float _speed, float _cap, Transform _entity, Vector3 _position, EntityAnimationSoldier _animation)
	{
		return Coroutine(ref coroutineMove, MoveRoutine(_speed, _cap, _entity, _position, _animation));
	}

	public void StopMove()
	{
		if (coroutineMove != null)
			StopCoroutine(coroutineMove);
	}

	public Coroutine StartFace(float _speed, float _cap, Transform _entity, Vector3 _position, EntityAnimationSoldier _animation)
	{
		return Coroutine(ref coroutineFace, FaceRoutine(_speed, _cap, _entity, _position, _animation));
	}

	public void StopFace()
	{
		if (coroutineFace != null)
			StopCoroutine(coroutineFace);
	}

	public IEnumerator MoveRoutine(float _speed, float _cap, Transform _entity, Vector3 _position, EntityAnimationSoldier _animation)
	{
		// distance stays the starting distance while currentDistance shrinks. The added 0.1 keeps
		// speed up near the end. Once within 0.1, the position snaps exactly to the target and the
		// animation speed is set to 0.
		float distance = Vector3.Distance(_entity.position, _position);
		float currentDistance = 0f;
		float speed = 0f;
		do
		{
			currentDistance = Vector3.Distance(_entity.position, _position);
			speed = GameplayCalculate.CalculateSpeed(currentDistance, distance, _speed, _cap) + 0.1f;
			_animation.Move(speed);
			_entity.position = Vector3.MoveTowards(_entity.position, _position, speed * Time.deltaTime);
			yield return null;
		}
		while (currentDistance > 0.1f);
		_entity.position = _position;
		_animation.Move(0f);
		yield break;
	}

	public IEnumerator FaceRoutine(float _speed, float _cap, Transform _entity, Vector3 _position, EntityAnimationSoldier _animation)
	{
		Vector3 look = _position - _entity.transform.position;
		Quaternion lookRotation = LookRotationWithoutX(look);
		float angle = Quaternion.Angle(_entity.rotation, lookRotation);
		// In Unity's left-handed axes, a negative y in the cross product means the target lies to
		// the left, so the animation receives a negative turn speed.
		Vector3 cross = Vector3.Cross(_entity.rotation * Vector3.forward, lookRotation * Vector3.forward);
		bool turnLeft = cross.y < 0;
		float currentAngle = 0f;
		float speed = 0f;
		do
		{
			currentAngle = Quaternion.Angle(_entity.rotation, lookRotation);
			speed = GameplayCalculate.CalculateSpeed(currentAngle, angle, _speed, _cap) + 0.1f;
			_animation.Face(turnLeft ? -speed : speed);
			_entity.rotation = Quaternion.RotateTowards(_entity.rotation, lookRotation, speed * Time.deltaTime);
			yield return null;
		}
		while (currentAngle > 0.1f);
		// After RotateTowards gets within 0.1 degrees, the rotation snaps to the exact flattened
		// look direction.
		_entity.rotation = LookRotationWithoutX(look);
		_animation.Face(0f);
		yield break;
	}

	Quaternion LookRotationWithoutX(Vector3 forward)
	{
		// Pitch is removed so the entity turns only around the vertical axis and stays upright.
		var q = Quaternion.LookRotation(forward, Vector3.up);
		var euler = q.eulerAngles;
		euler.x = 0f;
		return Quaternion.Euler(euler);
	}
}
