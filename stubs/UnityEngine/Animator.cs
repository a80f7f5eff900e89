// Stand-in for UnityEngine: Animator keeping its parameters and current state (no clips are played), the data types
// around it, and UnityEngine.Animations.Axis. Animation events and root motion are clip data: a host sends the events
// with SendMessage and may name the float parameter that stands for the root motion (rootMotionSpeedParameter).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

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
        public bool applyRootMotion = true;
        public float speed = 1f;
        public int layerCount = 1;
        string state = "";
        float stateTime;
        Dictionary<string, object> values;
        int owner;

        /// Host side: the last trigger set (a trigger reads as a bool until ResetTrigger, as in Unity's GetBool).
        public string LastTrigger { get; private set; }

        /// Host side: the float parameter that holds the clips' root motion as forward units a second; while
        /// applyRootMotion is on, each frame moves the transform forward by it.
        public string rootMotionSpeedParameter = "";

        // A copy made by Instantiate starts from default values, as a Unity clone starts from its controller's.
        Dictionary<string, object> Values
        {
            get
            {
                if (values == null || owner != RuntimeHelpers.GetHashCode(this))
                {
                    values = new Dictionary<string, object>();
                    owner = RuntimeHelpers.GetHashCode(this);
                }
                return values;
            }
        }

        T Get<T>(string name) => Values.TryGetValue(name, out object v) && v is T t ? t : default;

        public static int StringToHash(string name) => name == null ? 0 : name.GetHashCode();

        public void SetFloat(string name, float value) { Values[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { Values[name] = value; }
        public float GetFloat(string name) => Get<float>(name);
        public void SetInteger(string name, int value) { Values[name] = value; }
        public int GetInteger(string name) => Get<int>(name);
        public void SetBool(string name, bool value) { Values[name] = value; }
        public bool GetBool(string name) => Get<bool>(name);

        public void SetTrigger(string name)
        {
            Values[name] = true;
            LastTrigger = name;
        }

        public void ResetTrigger(string name) { Values[name] = false; }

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

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { Values["IK:" + goal] = goalPosition; }

        /// Back to the default state with default parameter values.
        public void Rebind()
        {
            Values.Clear();
            state = "";
            stateTime = 0f;
        }

        private void Update()
        {
            stateTime += Time.deltaTime * speed;
            if (applyRootMotion && rootMotionSpeedParameter != "")
            {
                transform.position += transform.forward * GetFloat(rootMotionSpeedParameter) * Time.deltaTime * speed;
            }
        }
    }
}

namespace UnityEngine.Animations
{
    [System.Flags]
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
