// Stands in for Unity's Animator (triggers remembered, no state machine), ParticleSystem (a playing flag), AnimationCurve and SpriteResolver.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
        string lastTrigger;

        public float speed { get; set; } = 1f;

        // FNV-1a: the same string gives the same id in every run.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name)
                    h = (h ^ c) * 16777619;
                hashes[(int)h] = name;
                return (int)h;
            }
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            StandIn.Host.Notice("animation " + name);
        }
        public void SetTrigger(int id) => SetTrigger(hashes.TryGetValue(id, out var n) ? n : id.ToString());
        public void ResetTrigger(string name)
        {
            if (lastTrigger == name)
                lastTrigger = null;
        }
        public void ResetTrigger(int id) => ResetTrigger(hashes.TryGetValue(id, out var n) ? n : id.ToString());
        /// <summary>The "state" is the trigger set last.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(lastTrigger);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        /// <summary>
        /// Only the exact name matches here, where Unity also accepts the state's name prefixed by
        /// its layer.
        /// </summary>
        public bool IsName(string name) => state != null && state == name;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
        /// <summary>
        /// Clear does nothing in this stub; Unity's Clear removes the system's live particles.
        /// </summary>
        public void Clear(bool withChildren = true) { }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        // Linear between keys, held flat beyond the ends.
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
                return 0f;
            if (time <= keys[0].time)
                return keys[0].value;
            // Straight lines between keys, where Unity's curve follows each key's tangents, so
            // values between keys can differ.
            for (int i = 1; i < keys.Length; i++)
            {
                var a = keys[i - 1];
                var b = keys[i];
                if (time <= b.time)
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
            }
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine.U2D.Animation
{
    public class SpriteResolver : Behaviour { }
}
