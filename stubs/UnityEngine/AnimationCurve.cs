// Stand-in for Unity's AnimationCurve (UnityEngine): a curve through its keys, evaluated between them and held at its ends.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        float[] times;
        float[] values;

        /// <summary>
        /// A straight line from the first key to the second.
        /// </summary>
        public static AnimationCurve Linear(float _timeStart, float _valueStart, float _timeEnd, float _valueEnd)
        {
            return new AnimationCurve { times = new[] { _timeStart, _timeEnd }, values = new[] { _valueStart, _valueEnd } };
        }

        public float Evaluate(float _time)
        {
            if (_time <= times[0])
                return values[0];
            for (int i = 1; i < times.Length; i++)
            {
                if (_time < times[i])
                    return values[i - 1] + (values[i] - values[i - 1]) * (_time - times[i - 1]) / (times[i] - times[i - 1]);
            }
            return values[values.Length - 1];
        }
    }
}
