// Stand-in for the Unity engine (UnityEngine): animators and particle systems that keep the parameters, states and settings they are given and play nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Animator stores parameters by name, states by layer and layer weights in per-instance
    /// dictionaries, which ResetForClone copies so a clone does not share them; the int-id
    /// overloads map back to names through StringToHash. ParticleSystem modules are structs that
    /// write straight through to their system's fields.
    /// </summary>
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public sealed class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    /// <summary>The stand-in has no state machine: every transition ends at once, so the current state answers to any name or tag asked for.</summary>
    public struct AnimatorStateInfo
    {
        public bool IsName(string name)
        {
            return true;
        }

        public bool IsTag(string tag)
        {
            return true;
        }
    }

    /// <summary>Keeps the parameters set on it (they are its controller's parameters), the state played on each layer and the layer weights; it has no layers of its own.</summary>
    public sealed class Animator : Behaviour
    {
        static readonly Dictionary<int, string> s_hashNames = new Dictionary<int, string>();
        Dictionary<string, (AnimatorControllerParameterType type, float value)> m_parameters = new Dictionary<string, (AnimatorControllerParameterType, float)>();
        Dictionary<int, string> m_states = new Dictionary<int, string>();
        Dictionary<int, float> m_layerWeights = new Dictionary<int, float>();

        public float speed { get; set; } = 1f;
        public bool keepAnimatorStateOnDisable { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        internal override void ResetForClone()
        {
            base.ResetForClone();
            m_parameters = new Dictionary<string, (AnimatorControllerParameterType, float)>(m_parameters);
            m_states = new Dictionary<int, string>(m_states);
            m_layerWeights = new Dictionary<int, float>(m_layerWeights);
        }

        public AnimatorControllerParameter[] parameters
        {
            // Unity lists every parameter the controller declares; this stub lists only those set
            // since the last Rebind.
            get { return m_parameters.Select(p => new AnimatorControllerParameter { name = p.Key, type = p.Value.type }).ToArray(); }
        }

        public static int StringToHash(string name)
        {
            int hash = 0;
            unchecked
            {
                foreach (char c in name)
                {
                    hash = hash * 31 + c;
                }
            }
            // An id is turned back into a name only if it came from here; any other id names a
            // parameter by its digits.
            s_hashNames[hash] = name;
            return hash;
        }

        static string NameOf(int id)
        {
            return s_hashNames.TryGetValue(id, out string name) ? name : id.ToString();
        }

        void Set(string name, AnimatorControllerParameterType type, float value)
        {
            // Unity warns when setting a parameter the controller lacks and changes nothing; this
            // stub creates it, and a setter of another type replaces its type.
            m_parameters[name] = (type, value);
        }

        public void SetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, 1f);
        public void SetTrigger(int id) => SetTrigger(NameOf(id));
        public void ResetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, 0f);
        public void ResetTrigger(int id) => ResetTrigger(NameOf(id));
        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value ? 1f : 0f);
        public void SetBool(int id, bool value) => SetBool(NameOf(id), value);
        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public void SetFloat(int id, float value) => SetFloat(NameOf(id), value);
        public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);
        public void SetInteger(int id, int value) => SetInteger(NameOf(id), value);

        public bool GetBool(string name)
        {
            return m_parameters.TryGetValue(name, out var parameter) && parameter.value != 0f;
        }

        public bool GetBool(int id) => GetBool(NameOf(id));

        public void Play(string stateName)
        {
            Play(stateName, 0, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // Unity reads layer -1 as the first layer holding the state; this stub stores it under
            // layer 0 and ignores normalizedTime.
            m_states[Mathf.Max(layer, 0)] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        /// <summary>The stand-in controller has no layers, so no name is found (-1), as in Unity.</summary>
        public int GetLayerIndex(string layerName)
        {
            return -1;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            m_layerWeights[layerIndex] = weight;
        }

        /// <summary>Evaluates at once: every transition ends, which uses up the triggers that were set.</summary>
        public void Update(float deltaTime)
        {
            foreach (string name in m_parameters.Where(p => p.Value.type == AnimatorControllerParameterType.Trigger).Select(p => p.Key).ToList())
            {
                m_parameters[name] = (AnimatorControllerParameterType.Trigger, 0f);
            }
        }

        /// <summary>Back to the controller's defaults: no parameter set and no state played.</summary>
        public void Rebind()
        {
            m_parameters.Clear();
            m_states.Clear();
        }
    }

    /// <summary>Keeps whether it plays, how many particles were emitted and its module settings; draws nothing.</summary>
    public sealed class ParticleSystem : Component
    {
        bool m_playing;
        int m_emitted;
        bool m_emissionEnabled = true;
        List<Burst> m_bursts = new List<Burst>();
        Vector3 m_shapeRotation;

        internal override void ResetForClone()
        {
            m_bursts = new List<Burst>(m_bursts);
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                system.m_playing = true;
            }
        }

        public void Emit(int count)
        {
            m_emitted += count;
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }

        public struct Burst
        {
            public Burst(float time, MinMaxCurve count, int cycleCount, float repeatInterval)
            {
                this.time = time;
                this.count = count;
                this.cycleCount = cycleCount;
                this.repeatInterval = repeatInterval;
            }

            public float time { get; set; }
            public MinMaxCurve count { get; set; }
            public int cycleCount { get; set; }
            public float repeatInterval { get; set; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem system)
            {
                m_system = system;
            }

            public bool enabled
            {
                get { return m_system.m_emissionEnabled; }
                set { m_system.m_emissionEnabled = value; }
            }

            public void SetBurst(int index, Burst burst)
            {
                while (m_system.m_bursts.Count <= index)
                {
                    m_system.m_bursts.Add(new Burst());
                }
                m_system.m_bursts[index] = burst;
            }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem m_system;

            internal ShapeModule(ParticleSystem system)
            {
                m_system = system;
            }

            public Vector3 rotation
            {
                get { return m_system.m_shapeRotation; }
                set { m_system.m_shapeRotation = value; }
            }
        }
    }
}
