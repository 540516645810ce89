/*
 * Each value is its own bit, so Bullet | Piercing gives 5.
 */
using System;

[Flags]
public enum WeaponType
{
	Bullet = 1,
	Explosion = 2,
	Piercing = 4,
}
