// Stand-in for Unity's AudioMixer (UnityEngine.Audio): keeps the exposed parameters set on it.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string _name, float _value)
        {
            parameters[_name] = _value;
            return true;
        }

        public bool GetFloat(string _name, out float _value)
        {
            return parameters.TryGetValue(_name, out _value);
        }
    }

    public sealed class AudioMixerGroup : Object
    {
    }
}
