// Stand-in for UnityEngine: Animator keeping its parameters and current state (no clips are played), with the data types
// around it. Animation events and root motion are clip data: a host sends the events with SendMessage and may set
// RootMotionSpeed to move the transform forward.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

    public class RuntimeAnimatorController : Object { }

    public class Avatar : Object { }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public int shortNameHash => Animator.StringToHash(name);
        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public Avatar avatar;
        public bool applyRootMotion;
        public float speed = 1f;
        public int layerCount = 1;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        string state = "";
        float stateTime;

        /// Host side: triggers set and not yet reset, and the last trigger fired.
        public HashSet<string> Triggers { get; } = new HashSet<string>();
        public string LastTrigger { get; private set; }

        /// Host side: when set and applyRootMotion is on, the transform moves forward this many units a second (the
        /// clips' root motion), read each frame.
        public System.Func<Animator, float> RootMotionSpeed;

        public static int StringToHash(string name) => name == null ? 0 : name.GetHashCode();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            LastTrigger = name;
        }

        public void ResetTrigger(string name) { Triggers.Remove(name); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            stateTime = normalizedTime;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
            => Play(stateName, layer, normalizedTimeOffset);

        /// The state last started with Play/CrossFade; normalizedTime counts seconds (clip length 1).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { name = state, normalizedTime = stateTime, length = 1f };

        public void SetLayerWeight(int layerIndex, float weight) { }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[goal] = goalPosition; }

        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions.TryGetValue(goal, out Vector3 v) ? v : transform.position;

        /// Back to the default state with default parameter values.
        public void Rebind()
        {
            floats.Clear();
            ints.Clear();
            bools.Clear();
            Triggers.Clear();
            state = "";
            stateTime = 0f;
        }

        private void Update()
        {
            stateTime += Time.deltaTime * speed;
            if (applyRootMotion && RootMotionSpeed != null)
            {
                transform.position += transform.forward * RootMotionSpeed(this) * Time.deltaTime * speed;
            }
        }
    }
}
