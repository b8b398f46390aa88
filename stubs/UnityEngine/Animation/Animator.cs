// Stand-in for UnityEngine's animation types (Animator, RuntimeAnimatorController, AnimatorOverrideController, AnimationClip, AnimationEvent, legacy Animation/AnimationState): they keep what is set and played; no pose is sampled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public string stringParameter;
        public int intParameter;
        public float floatParameter;
    }

    public class AnimationClip : Object
    {
        float clipLength;
        readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();

        public AnimationClip() { frameRate = 30f; }

        public float length { get { return clipLength; } }
        public float frameRate { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop; } }

        public void AddEvent(AnimationEvent evt) { clipEvents.Add(evt); }

        // Bundles give a placeholder clip its length.
        internal void SetLength(float seconds) { clipLength = seconds; }
    }

    public class RuntimeAnimatorController : Object
    {
        AnimationClip[] clips = new AnimationClip[0];

        public virtual AnimationClip[] animationClips { get { return (AnimationClip[])clips.Clone(); } }

        // Bundles give a placeholder controller its clip slots.
        internal void SetClips(AnimationClip[] value) { clips = value ?? new AnimationClip[0]; }
    }

    /// <summary>A controller whose clips are those of its base controller, each replaceable by an override.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<AnimationClip, AnimationClip> overrides = new Dictionary<AnimationClip, AnimationClip>();

        public AnimatorOverrideController() { }

        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[AnimationClip originalClip]
        {
            get
            {
                AnimationClip c;
                return originalClip != null && overrides.TryGetValue(originalClip, out c) ? c : null;
            }
            set
            {
                if (originalClip == null) return;
                if (value == null) overrides.Remove(originalClip);
                else overrides[originalClip] = value;
            }
        }

        AnimationClip[] BaseClips()
        {
            return runtimeAnimatorController == null ? new AnimationClip[0] : runtimeAnimatorController.animationClips;
        }

        public override AnimationClip[] animationClips
        {
            get
            {
                return BaseClips().Select(c =>
                {
                    AnimationClip o;
                    return c != null && overrides.TryGetValue(c, out o) ? o : c;
                }).ToArray();
            }
        }
    }

    /// <summary>Keeps the controller, parameters, layer weights and the state last played per layer.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly HashSet<int> triggers = new HashSet<int>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, int> layerState = new Dictionary<int, int>();
        readonly Dictionary<int, float> layerTime = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            // FNV-1a, stable across runs
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            layerState[l] = stateNameHash;
            layerTime[l] = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { triggers.Add(id); }

        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        /// <summary>Advances the played states; triggers are consumed.</summary>
        public void Update(float deltaTime)
        {
            triggers.Clear();
            foreach (var l in layerTime.Keys.ToList()) layerTime[l] += deltaTime * speed;
        }
    }

    public class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

        internal string name;
        internal AnimationClip clip;
        public float time { get; set; }
        public bool enabled { get; set; }
    }

    /// <summary>Legacy animation: keeps its clips' states and which one plays.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }

        /// <summary>The state of that name; a missing clip (art not shipped) gives a blank state.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                {
                    var c = clip != null && clip.name == name ? clip : null;
                    s = new AnimationState(name, c);
                    states[name] = s;
                }
                return s;
            }
        }

        public bool Play()
        {
            if (clip == null && states.Count == 0) return false;
            return Play(clip != null ? clip.name : states.Keys.First());
        }

        public bool Play(string animation)
        {
            var s = this[animation];
            foreach (var o in states.Values) if (o != s) o.enabled = false;
            s.enabled = true;
            return true;
        }

        public void Sample() { }
    }
}
