// Stand-in for UnityEngine's animation types (Animator, RuntimeAnimatorController, AnimatorOverrideController, AnimationClip, AnimationEvent, legacy Animation/AnimationState): they keep what is set and played and the Animator sends its clip's AnimationEvents as time passes; no pose is sampled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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

        internal AnimationEvent[] events { get { return clipEvents.ToArray(); } }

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

        /// <summary>The clip the code last put into the controller: the one its next played state or trigger runs
        /// (the controller's state machine is not shipped, so this stands for it).</summary>
        internal AnimationClip LastOverride { get; private set; }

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
                LastOverride = value;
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

    /// <summary>
    /// Keeps the controller, parameters, layer weights and the state last played per layer. On the base layer a played
    /// state, or a trigger when that clip is not already running, runs the clip last put into the override controller; each frame after Update its time
    /// advances by deltaTime × speed and the clip's AnimationEvents whose time is passed call their function on the
    /// scripts of this GameObject, as Unity does. No pose is sampled.
    /// </summary>
    public class Animator : Behaviour
    {
        static readonly List<Animator> all = new List<Animator>();

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly HashSet<int> triggers = new HashSet<int>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, int> layerState = new Dictionary<int, int>();
        readonly Dictionary<int, float> layerTime = new Dictionary<int, float>();
        AnimationClip clip;      // the clip the base layer runs
        float clipTime;          // seconds into it
        float firedUpTo;         // events at or before this time have been sent

        public Animator()
        {
            lock (all) all.Add(this);
        }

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
            float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            layerState[l] = stateNameHash;
            layerTime[l] = t;
            if (l == 0) StartClip(t);
        }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

        /// <summary>A trigger starts the clip last put into the controller, if it is not the one already running.</summary>
        public void SetTrigger(int id)
        {
            triggers.Add(id);
            var over = runtimeAnimatorController as AnimatorOverrideController;
            if (over != null && over.LastOverride != clip) StartClip(0f);
        }

        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { floats[id] = value; }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        void StartClip(float normalizedTime)
        {
            var over = runtimeAnimatorController as AnimatorOverrideController;
            clip = over != null ? over.LastOverride : null;
            clipTime = clip == null ? 0f : normalizedTime * clip.length;
            firedUpTo = clipTime - 1e-6f;
        }

        /// <summary>Advances the played states; triggers are consumed; passed AnimationEvents are sent.</summary>
        public void Update(float deltaTime)
        {
            triggers.Clear();
            foreach (var l in layerTime.Keys.ToList()) layerTime[l] += deltaTime * speed;
            if (clip == null) return;
            clipTime += deltaTime * speed;
            foreach (var e in clip.events)
            {
                if (e.time <= firedUpTo || e.time > clipTime) continue;
                SendEvent(e);
            }
            if (clipTime > firedUpTo) firedUpTo = clipTime;
        }

        internal static void TickAll(float deltaTime)
        {
            List<Animator> live;
            lock (all)
            {
                all.RemoveAll(a => a == null);
                live = new List<Animator>(all);
            }
            foreach (var a in live)
                if (a != null && a.enabled && a.gameObject.activeInHierarchy) a.Update(deltaTime);
        }

        /// <summary>Calls the event's function on every script of this GameObject that has it (private too).</summary>
        void SendEvent(AnimationEvent e)
        {
            bool received = false;
            foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
            {
                for (var t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == e.functionName && x.GetParameters().Length <= 1);
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    object[] args = ps.Length == 0 ? new object[0]
                        : ps[0].ParameterType == typeof(string) ? new object[] { e.stringParameter }
                        : ps[0].ParameterType == typeof(int) ? new object[] { e.intParameter }
                        : ps[0].ParameterType == typeof(float) ? new object[] { e.floatParameter }
                        : new object[] { e };
                    try { m.Invoke(mb, args); }
                    catch (TargetInvocationException ex) { PlayerLoopStandIn.LogException(ex.InnerException ?? ex); }
                    received = true;
                    break;
                }
            }
            if (!received) Debug.LogError("AnimationEvent '" + e.functionName + "' on object '" + name + "' has no receiver!");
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
