// Stand-in for Unity's animation and effect types (UnityEngine): Animator, AnimationCurve, Keyframe,
// Gradient, GradientColorKey, GradientAlphaKey and ParticleSystem with its Main/Shape/Emission modules.
// Nothing is simulated over time; they keep what the game sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> Names = new Dictionary<int, string>();

        internal string StateName;
        internal float NormalizedTime = float.NegativeInfinity;

        public float speed { get; set; } = 1f;

        // A stable 32-bit FNV-1a hash of the name.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            Names[(int)hash] = name;
            return (int)hash;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            string name;
            StateName = Names.TryGetValue(stateNameHash, out name) ? name : stateNameHash.ToString();
            NormalizedTime = normalizedTime;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private List<Keyframe> _keys = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return _keys.ToArray(); }
            set
            {
                _keys.Clear();
                _keys.AddRange(value.OrderBy(k => k.time));
            }
        }

        public int length
        {
            get { return _keys.Count; }
        }

        // Keys stay sorted by time; a key at a time already taken is not added (-1).
        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < _keys.Count && _keys[index].time < key.time)
            {
                index++;
            }
            if (index < _keys.Count && _keys[index].time == key.time)
            {
                return -1;
            }
            _keys.Insert(index, key);
            return index;
        }

        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        // Linear between keys, held flat outside them.
        public float Evaluate(float time)
        {
            if (_keys.Count == 0)
            {
                return 0f;
            }
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            for (int i = 1; i < _keys.Count; i++)
            {
                if (time <= _keys[i].time)
                {
                    Keyframe a = _keys[i - 1];
                    Keyframe b = _keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return _keys[_keys.Count - 1].value;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField]
        private GradientColorKey[] _colorKeys =
        {
            new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f)
        };
        [SerializeField]
        private GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])_colorKeys.Clone(); }
            set { _colorKeys = value.OrderBy(k => k.time).ToArray(); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])_alphaKeys.Clone(); }
            set { _alphaKeys = value.OrderBy(k => k.time).ToArray(); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        // Colour and alpha are each blended linearly between their keys.
        public Color Evaluate(float time)
        {
            float r = Blend(_colorKeys.Length, i => _colorKeys[i].time, i => _colorKeys[i].color.r, time);
            float g = Blend(_colorKeys.Length, i => _colorKeys[i].time, i => _colorKeys[i].color.g, time);
            float b = Blend(_colorKeys.Length, i => _colorKeys[i].time, i => _colorKeys[i].color.b, time);
            float a = Blend(_alphaKeys.Length, i => _alphaKeys[i].time, i => _alphaKeys[i].alpha, time);
            return new Color(r, g, b, a);
        }

        private static float Blend(int count, Func<int, float> timeAt, Func<int, float> valueAt, float time)
        {
            if (count == 0)
            {
                return 1f;
            }
            if (time <= timeAt(0))
            {
                return valueAt(0);
            }
            for (int i = 1; i < count; i++)
            {
                if (time <= timeAt(i))
                {
                    float span = timeAt(i) - timeAt(i - 1);
                    float t = span > 0f ? (time - timeAt(i - 1)) / span : 1f;
                    return valueAt(i - 1) + (valueAt(i) - valueAt(i - 1)) * t;
                }
            }
            return valueAt(count - 1);
        }
    }

    public sealed class ParticleSystem : Component
    {
        private bool _playing;
        [SerializeField]
        private float _duration = 5f;
        [SerializeField]
        private bool _loop = true;
        [SerializeField]
        private MinMaxCurve _startSpeed = 5f;
        [SerializeField]
        private MinMaxCurve _startLifetime = 5f;
        [SerializeField]
        private float _radius = 1f;
        [SerializeField]
        private MinMaxCurve _rateOverTime = 10f;

        /// <summary>
        /// Only Play and Stop change this, so it stays true after a non-looping system's duration
        /// has passed, unlike Unity, where playback ends by itself once the system finishes and its
        /// particles die.
        /// </summary>
        public bool isPlaying
        {
            get { return _playing; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps._playing = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps._playing = false;
            }
        }

        // No particles are simulated, so there is nothing to remove.
        public void Clear(bool withChildren = true)
        {
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        /// <summary>
        /// Holds a constant only, whereas Unity's MinMaxCurve also has curve, two-curve and
        /// two-constant modes chosen by its mode.
        /// </summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        // The modules are views on their system: writing through a copy changes the system.
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration
            {
                get { return _system._duration; }
                set { _system._duration = value; }
            }

            public bool loop
            {
                get { return _system._loop; }
                set { _system._loop = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return _system._startSpeed; }
                set { _system._startSpeed = value; }
            }

            public MinMaxCurve startLifetime
            {
                get { return _system._startLifetime; }
                set { _system._startLifetime = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public float radius
            {
                get { return _system._radius; }
                set { _system._radius = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return _system._rateOverTime; }
                set { _system._rateOverTime = value; }
            }
        }
    }
}
