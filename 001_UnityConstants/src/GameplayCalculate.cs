/*
 * Gives the speed at position _current along a run of length _distance. The speed is zero outside
 * 0.._distance, rises on a quint easing curve over the first _cap units, holds at _speed, and
 * eases down over the last _cap units. Runs shorter than 2 * _cap use a reduced peak instead.
 */
using UnityEngine;

public static class GameplayCalculate
{
    public static float CalculateSpeed(float _current, float _distance, float _speed, float _cap)
	{
		if (_current < 0.0f)
		{
			return 0.0f;
		}
		if (_current > _distance)
		{
			return 0.0f;
		}
		if (_distance < _cap * 2.0f)
		{
			// half speed for two ways
			float halfDistance = _distance / 2f;
			// The peak scales with the run: speed 10, cap 5 and distance 6 give a peak of 6,
			// reached at 3 units.
			float peakSpeed = _speed * (_distance / (_cap * 2.0f));
            if (_current < halfDistance)
			{
				return Easing.QuintEaseOut(_current, 0.0f, 1.0f, halfDistance) * peakSpeed;
			}
			return (1.0f - Easing.QuintEaseIn(_current - halfDistance, 0.0f, 1.0f, halfDistance)) * peakSpeed;
		}
		if (_current < _cap)
		{
			return Easing.QuintEaseOut(_current, 0.0f, 1.0f, _cap) * _speed;
		}
		if (_current < _distance - _cap)
		{
			return _speed;
		}
		if (_current >= _distance - _cap)
		{
			return Easing.QuintEaseOut(_distance - _current, 0.0f, 1.0f, _cap) * _speed;
		}
		return 0f;
	}
}
