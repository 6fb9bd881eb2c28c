// Stand-in for the Unity engine: legacy Animation with named clips that run for their length and may carry linear transform curves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public class AnimationClip : Object
    {
        internal readonly List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();
        /// <summary>
        /// This is settable here, while in Unity a clip's length is read-only and comes from its
        /// curves.
        /// </summary>
        public float length { get; set; }

        // Curves on Transform's localPosition or localScale (".x", ".y", ".z" each), as Unity names them.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(c => c.path == relativePath && c.property == propertyName);
            if (curve != null) curves.Add((relativePath, propertyName, curve));
        }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public float length { get { return clip.length; } }
        public bool enabled { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        string queued;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
        public bool isPlaying { get { return states.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { return states.Any(s => s.name == name && s.enabled); }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
        }

        public bool Play()
        {
            AnimationState s = states.FirstOrDefault(x => x.clip == clip);
            return s != null && Play(s.name);
        }

        // Stops the others; a state already playing goes on from where it is.
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) { Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState o in states) if (o != s && o.enabled) { o.enabled = false; o.time = 0; }
            s.enabled = true;
            queued = null;
            return true;
        }

        /// <summary>
        /// Unlike Unity, which fades the named state in over fadeLength (0.3 seconds when it is
        /// left out), both overloads only call Play, so the switch is immediate and fadeLength is
        /// ignored.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        /// <summary>
        /// fadeLength is ignored here and the existing named state is returned, while Unity may
        /// return a new queued copy of the state that is faded in.
        /// </summary>
        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
            else queued = animation;
            return this[animation];
        }

        public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queued = null; }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
        public void Rewind(string animation) { AnimationState s = this[animation]; if (s != null) s.time = 0; }

        // Advances the playing state; past either end it shows the end it reached, then stops and rewinds.
        internal void Sample(float deltaTime)
        {
            foreach (AnimationState s in states.Where(x => x.enabled).ToList())
            {
                s.time += deltaTime * s.speed;
                bool ended = s.time > s.length || s.time < 0;
                s.time = Mathf.Clamp(s.time, 0, s.length);
                Apply(s);
                if (ended) { s.enabled = false; s.time = 0; }
            }
            if (queued != null && !isPlaying) Play(queued);
        }

        void Apply(AnimationState s)
        {
            foreach (var (path, property, curve) in s.clip.curves)
            {
                Transform t = path == "" ? transform : transform.Find(path);
                string[] p = property.Replace("m_LocalPosition", "localPosition").Replace("m_LocalScale", "localScale").Split('.');
                if (t == null || p.Length != 2 || p[1].Length != 1) continue;
                int axis = p[1][0] - 'x';
                float v = curve.Evaluate(s.time);
                Vector3 u;
                switch (p[0])
                {
                    case "localPosition": u = t.localPosition; u[axis] = v; t.localPosition = u; break;
                    case "localScale": u = t.localScale; u[axis] = v; t.localScale = u; break;
                }
            }
        }

        internal override void OnEngineEnable() { if (playAutomatically && clip != null) Play(); }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var a = (Animation)source;
            clip = a.clip; playAutomatically = a.playAutomatically;
            foreach (AnimationState s in a.states) AddClip(s.clip, s.name);
        }
    }
}
