// Stand-in for the Unity engine: legacy Animation with clip events, Animator states and parameters,
// ParticleSystem. Nothing is drawn: a clip is a length and its events, a state a name and a length.
// Animation and Animator derive from MonoBehaviour here so that the frame runner advances them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
        public int intParameter { get; set; }
        public float floatParameter { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public class AnimationClip : Object
    {
        private readonly List<AnimationEvent> events_ = new List<AnimationEvent>();
        /// <summary>Stand-in: the clips are placeholders of one second unless set.</summary>
        public float length { get; set; } = 1f;
        public AnimationEvent[] events { get { return events_.ToArray(); } }
        public void AddEvent(AnimationEvent evt) { events_.Add(evt); }
    }

    /// <summary>Plays a clip once; each event whose time it passes calls that function on the object's scripts.</summary>
    public class Animation : MonoBehaviour
    {
        private readonly Dictionary<string, AnimationClip> clips_ = new Dictionary<string, AnimationClip>();
        private AnimationClip playing_;
        private float time_;

        public AnimationClip clip { get; set; }
        public bool isPlaying { get { return playing_ != null; } }

        public void AddClip(AnimationClip c, string newName)
        {
            c.name = newName;
            clips_[newName] = c;
            if (clip == null) clip = c;
        }
        public AnimationClip GetClip(string clipName) { return clips_.TryGetValue(clipName, out var c) ? c : null; }
        public bool Play() { return play(clip); }
        public bool Play(string clipName) { return play(GetClip(clipName)); }
        public void Stop() { playing_ = null; }

        private bool play(AnimationClip c)
        {
            playing_ = c;
            time_ = 0f;
            return c != null;
        }

        private void Update()
        {
            if (playing_ == null) return;
            var c = playing_;
            float from = time_;
            time_ += Time.deltaTime;
            bool end = time_ >= c.length;
            if (end) playing_ = null;
            foreach (var e in c.events.Where(e => e.time >= from && (e.time < time_ || end)).OrderBy(e => e.time))
            {
                foreach (var mb in GetComponents<MonoBehaviour>())
                {
                    var m = FrameRunner.findMethod(mb.GetType(), e.functionName, 1);
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    var t = ps.Length == 0 ? null : ps[0].ParameterType;
                    object arg = t == typeof(int) ? e.intParameter : t == typeof(float) ? e.floatParameter : t == typeof(string) ? e.stringParameter
                        : t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
                    try { m.Invoke(mb, t == null ? null : new[] { arg }); }
                    catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
                }
            }
        }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash || Animator.StringToHash(name) == fullPathHash; }
    }

    /// <summary>One layer ("Base Layer"); its states and their lengths stand for the controller asset.</summary>
    public class Animator : MonoBehaviour
    {
        /// <summary>Stand-in for the controller asset: state name -> length in seconds.</summary>
        public Dictionary<string, float> states = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> bools_ = new Dictionary<string, bool>();
        private string state_;
        private float time_;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }

        public static int StringToHash(string name) { return (int)System.IO.Hashing.Crc32.HashToUInt32(System.Text.Encoding.UTF8.GetBytes(name)); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }
        /// <summary>Takes the state's short or full-path hash; an unknown state leaves the current one.</summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var s = states.Keys.FirstOrDefault(n => StringToHash(n) == stateNameHash || StringToHash("Base Layer." + n) == stateNameHash);
            if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            state_ = s;
            time_ = normalizedTime >= 0f ? normalizedTime * states[s] : 0f;
        }

        public void Update(float deltaTime) { if (state_ != null) time_ += deltaTime * speed; }
        private void Update() { Update(Time.deltaTime); }

        public void SetBool(string name, bool value) { bools_[name] = value; }
        public bool GetBool(string name) { return bools_.TryGetValue(name, out var v) && v; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (state_ == null) return default(AnimatorStateInfo);
            float len = states[state_];
            return new AnimatorStateInfo
            {
                fullPathHash = StringToHash("Base Layer." + state_), shortNameHash = StringToHash(state_),
                length = len, normalizedTime = len > 0f ? time_ / len : 0f,
            };
        }
    }

    /// <summary>Simulates no particles: it keeps whether it plays.</summary>
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }
}
