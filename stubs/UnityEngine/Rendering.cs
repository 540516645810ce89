// Stand-in for Unity's rendering, particle and animation components (UnityEngine): inert holders that keep the values set and draw nothing.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public sealed class Cubemap : Texture
    {
    }

    public sealed class Material : Object
    {
        public void SetTexture(string _name, Texture _value)
        {
        }
    }

    public sealed class Sprite : Object
    {
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color fogColor;
    }

    public static class Handheld
    {
        /// <summary>
        /// This stub does nothing here, while Unity vibrates the device.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int _index, Vector3 _position)
        {
            positions[_index] = _position;
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        public void Clear()
        {
        }
    }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float _constant)
            {
                constant = _constant;
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem _system)
            {
                system = _system;
            }

            public MinMaxCurve rate
            {
                get { return system.rate; }
                set { system.rate = value; }
            }
        }

        MinMaxCurve rate;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        /// <summary>
        /// Play, Stop, Clear and Simulate do nothing in this stub, while in Unity they start, stop,
        /// clear and advance the particles.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Clear()
        {
        }

        public void Simulate(float _t, bool _withChildren, bool _restart)
        {
        }
    }

    public sealed class Animator : Behaviour
    {
        public float speed = 1f;

        public void SetTrigger(string _name)
        {
        }

        public void SetFloat(string _name, float _value)
        {
        }

        public void SetBool(string _name, bool _value)
        {
        }

        public void SetInteger(string _name, int _value)
        {
        }
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class AndroidJavaObject
    {
        public T GetStatic<T>(string _fieldName) where T : new()
        {
            // This stub returns a new default T and never reads the Java field, as Unity does
            // through JNI; the Call overloads likewise reach no Java code.
            return new T();
        }

        public T Call<T>(string _methodName, params object[] _args) where T : new()
        {
            return new T();
        }

        public void Call(string _methodName, params object[] _args)
        {
        }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string _className)
        {
        }
    }
}
