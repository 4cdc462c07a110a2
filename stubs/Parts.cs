// Stand-in for the Unity engine's parts, not the engine itself: 2D bodies and circle colliders,
// animator states, audio (the console is the speaker), camera, log, saved preferences and UI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped here, unlike Unity's RangeAttribute, which keeps them in its min
        /// and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float mass = 1f;
        Vector2 force;

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        public void AddRelativeForce(Vector2 relativeForce)
        {
            AddForce(transform.rotation * relativeForce);
        }

        internal void Step(float dt)
        {
            velocity = (velocity + force / mass * dt) / (1f + drag * dt);
            force = new Vector2();
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public struct ContactFilter2D
    {
    }

    /// <summary>
    /// A circle of the given radius about its object, the stand-in's one shape.
    /// </summary>
    public class Collider2D : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;

        internal bool Touches(Collider2D other)
        {
            return other != this && (other.transform.position - transform.position).magnitude < radius + other.radius;
        }

        /// <summary>
        /// The filter is ignored in this stub and every circle within reach counts, while Unity
        /// applies the contact filter.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(Engine.Colliders().Where(Touches));
            return results.Count;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    /// <summary>
    /// Named states, each with its clip length and behaviours, as the controller asset holds them.
    /// </summary>
    public class Animator : Behaviour
    {
        public string state;
        Dictionary<string, (float length, StateMachineBehaviour[] behaviours)> states = new Dictionary<string, (float, StateMachineBehaviour[])>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void AddState(string name, float length, params StateMachineBehaviour[] behaviours)
        {
            states[name] = (length, behaviours);
        }

        /// <summary>
        /// Here a trigger's name jumps straight to the state of that name. Unity instead sets a
        /// trigger parameter that the controller's transitions consume.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (enabled && name != state && states.TryGetValue(name, out var entered))
            {
                state = name;
                foreach (var behaviour in entered.behaviours)
                {
                    behaviour.OnStateEnter(this, new AnimatorStateInfo { length = entered.length }, 0);
                }
            }
        }

        /// <summary>
        /// The stored bool drives no state here, unlike Unity, where parameters can drive
        /// transitions.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine(FormattableString.Invariant($"sound {clip.name} volume {volume:0.00} pitch {pitch}"));
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.FirstOrDefault(go => go.tag == "MainCamera" && go.activeInHierarchy)?.GetComponent<Camera>();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("warning: " + message);
        }
    }

    /// <summary>
    /// Kept in one file, one "key=value" a line, so that records outlast a run; path points a test at its own.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Read()
        {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        static void Write(string key, IFormattable value)
        {
            var prefs = Read();
            prefs[key] = value.ToString(null, CultureInfo.InvariantCulture);
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Read().TryGetValue(key, out var value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Read().TryGetValue(key, out var value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Write(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Write(key, value);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    /// <summary>
    /// Holds the values of its exposed parameters.
    /// </summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> exposed;

        public AudioMixer(params string[] exposedParameters)
        {
            exposed = exposedParameters.ToDictionary(p => p, p => 0f);
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// The value is stored as given. Unity's Slider clamps it to its minValue and maxValue
        /// range.
        /// </summary>
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
