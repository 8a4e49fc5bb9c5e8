// Stand-in for the Unity engine: legacy Animation with named clips that have only a length.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

    /// <summary>A clip is only a length here: <c>new AnimationClip { length = 1f }</c>.</summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationState
    {
        internal bool playing;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; } = WrapMode.Default;
        public float length => clip.length;
    }

    /// <summary>
    /// Play(name) stops the others and plays it (time kept if it was playing, else 0); PlayQueued
    /// starts it once nothing else plays; time advances by deltaTime * speed; Once (and Default)
    /// stops at the length with time back to 0, Loop wraps.
    /// </summary>
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        readonly List<string> queued = new List<string>();

        public AnimationClip clip { get; set; }

        /// <summary>Host API: adds a clip under a name (the first clip also becomes <c>clip</c>).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            AnimationState s = State(newName);
            if (s == null) states.Add(new AnimationState { name = newName, clip = clip });
            else s.clip = clip;
            if (this.clip == null) this.clip = clip;
        }

        public AnimationState this[string name] => State(name);

        public AnimationClip GetClip(string name) => State(name)?.clip;

        public bool isPlaying => states.Exists(s => s.playing);

        public bool IsPlaying(string name) => State(name)?.playing == true;

        public bool Play(string name)
        {
            AnimationState target = State(name);
            if (target == null) { Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState s in states)
                if (s != target && s.playing) { s.playing = false; s.time = 0; }
            if (!target.playing) { target.time = 0; target.playing = true; }
            return true;
        }

        public AnimationState PlayQueued(string name)
        {
            AnimationState s = State(name);
            if (s == null) return null;
            if (!isPlaying) Play(name);
            else queued.Add(name);
            return s;
        }

        public void Stop()
        {
            foreach (AnimationState s in states) { s.playing = false; s.time = 0; }
            queued.Clear();
        }

        AnimationState State(string name) => states.Find(s => s.name == name);

        internal void Step(float dt)
        {
            foreach (AnimationState s in states)
            {
                if (!s.playing) continue;
                s.time += dt * s.speed;
                float len = s.clip.length;
                if (s.time < len) continue;
                switch (s.wrapMode)
                {
                    case WrapMode.Loop:
                        s.time = len > 0 ? s.time % len : 0;
                        break;
                    default:
                        s.playing = false;
                        s.time = 0;
                        break;
                }
            }
            if (!isPlaying && queued.Count > 0)
            {
                string next = queued[0];
                queued.RemoveAt(0);
                Play(next);
            }
        }
    }
}
