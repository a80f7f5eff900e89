// Stand-in for UnityEngine: Animator keeping its parameters, playing the clips of its controller (scene data: each clip
// names the parameter that plays it) and sending their animation events with SendMessage, the data types around it, and
// UnityEngine.Animations.Axis. Root motion is clip data: a host may name the float parameter that stands for it
// (rootMotionSpeedParameter).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftHand = 2 }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool isLooping;
        public AnimationEvent[] events = new AnimationEvent[0];

        /// Host side: what plays the clip, as the controller's transition would: a trigger set or a bool turning true
        /// starts it once; a looping clip plays while this float is above zero.
        public string parameter = "";
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion = true;
        public float speed = 1f;
        Dictionary<string, object> values;
        int owner;
        // The clips playing (time into each; a new one starts just before 0), the bools that turned true since the last
        // update and the triggers set and not yet taken by a clip; a copy starts with none, like its values.
        Dictionary<AnimationClip, float> playing;
        HashSet<string> started;
        HashSet<string> triggers;

        /// Host side: the float parameter that holds the clips' root motion as forward units a second; while
        /// applyRootMotion is on, each frame moves the transform forward by it.
        public string rootMotionSpeedParameter = "";

        // A copy made by Instantiate starts from default values, as a Unity clone starts from its controller's.
        Dictionary<string, object> Values
        {
            get
            {
                Own();
                return values;
            }
        }

        void Own()
        {
            if (values == null || owner != RuntimeHelpers.GetHashCode(this))
            {
                values = new Dictionary<string, object>();
                playing = new Dictionary<AnimationClip, float>();
                started = new HashSet<string>();
                triggers = new HashSet<string>();
                owner = RuntimeHelpers.GetHashCode(this);
            }
        }

        T Get<T>(string name) => Values.TryGetValue(name, out object v) && v is T t ? t : default;

        public void SetFloat(string name, float value) { Values[name] = value; }
        public float GetFloat(string name) => Get<float>(name);
        public void SetInteger(string name, int value) { Values[name] = value; }
        public int GetInteger(string name) => Get<int>(name);
        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name))
            {
                started.Add(name);
            }
            Values[name] = value;
        }
        public bool GetBool(string name) => Get<bool>(name);

        public void SetTrigger(string name)
        {
            Values[name] = true;
            triggers.Add(name);
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }

        /// Back to the default state with default parameter values.
        public void Rebind()
        {
            Values.Clear();
            playing.Clear();
            started.Clear();
            triggers.Clear();
        }

        private void Update()
        {
            PlayClips(Time.deltaTime * speed);
            gameObject.SendMessage("OnAnimatorIK", 0, SendMessageOptions.DontRequireReceiver);
            if (applyRootMotion && rootMotionSpeedParameter != "")
            {
                transform.position += transform.forward * GetFloat(rootMotionSpeedParameter) * Time.deltaTime * speed;
            }
        }

        /// Starts the clips whose bool turned true (one already playing goes on) or whose trigger is set (a trigger waits
        /// until its clip is free, and is taken by it), plays looping clips while their float is above zero, and sends
        /// each event whose time (each cycle's, when looping) passes in this frame.
        void PlayClips(float dt)
        {
            Own();
            HashSet<string> starting = started;
            started = new HashSet<string>();
            if (runtimeAnimatorController == null)
            {
                return;
            }
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
            {
                bool on = clip.isLooping ? GetFloat(clip.parameter) > 0f : starting.Contains(clip.parameter) || triggers.Contains(clip.parameter);
                if (!playing.TryGetValue(clip, out float from))
                {
                    if (!on)
                    {
                        continue;
                    }
                    triggers.Remove(clip.parameter);
                    from = -1e-6f;
                }
                else if (clip.isLooping && !on)
                {
                    playing.Remove(clip);
                    continue;
                }
                float to = from + dt;
                if (clip.isLooping || to < clip.length)
                {
                    playing[clip] = to;
                }
                else
                {
                    playing.Remove(clip);
                }
                foreach (AnimationEvent e in clip.events)
                {
                    bool passes = clip.isLooping
                        ? Mathf.Floor((to - e.time) / clip.length) > Mathf.Floor((from - e.time) / clip.length)
                        : e.time > from && e.time <= to;
                    if (passes && isActiveAndEnabled)
                    {
                        gameObject.SendMessage(e.functionName);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.Animations
{
    // The namespace's one type here, for the scripts' `using UnityEngine.Animations;`.
    [System.Flags]
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
