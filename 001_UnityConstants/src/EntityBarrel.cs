/*
 * Explodes the barrel when damage kills it. DealDamage runs the base damage, and on death Explode
 * disables this component, sets the blast radius, plays the effect and sound, releases the current
 * target, and then runs the base explosion. OnSequenceRestart restores the starting stats and
 * raises the restart callback.
 */
using UnityEngine;
using System;
using TalteBex;

public class EntityBarrel : EntityExplosion, IEntitySequence, IEntityTargetable
{
	public Action onSequenceRestart;

	private const float EXPLODE_RADIUS = 3f;
	private VRGameplayTarget currentTarget;

	public override EntityStat DefaultEntityStat()
	{
		return new EntityStat(10f, 0f);
	}

	public override void DealDamage(EntityBase _entity, Weapon _weapon, float _damageMultiplier)
	{
		base.DealDamage(_entity, _weapon, _damageMultiplier);
		if (IsDead)
		{
			Explode();
		}
	}

	public void Explode()
	{
		enabled = false;
		radius = EXPLODE_RADIUS;
		Singleton<GameplayManager>.Instance.bulletTrail.ExplosionMissile(transform.position);
		Singleton<AudioManager>.Instance.Play(audioClips[0], transform.position, GameAudioCategory.Explosion);
		Detarget();
		base.Explode(true);
	}

	public void OnSequenceRestart()
	{
		stat = DefaultEntityStat();
		if (onSequenceRestart != null)
			onSequenceRestart();
	}

	public void Target(VRGameplayTarget _target)
	{
		currentTarget = _target;
	}

	public void Detarget()
	{
		// The target is detracked before the field is cleared, so a second call finds null and
		// does nothing.
		if (currentTarget != null)
			currentTarget.Detrack();
		currentTarget = null;
	}
}
