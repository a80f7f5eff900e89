// Stand-in for PuppetMaster (RootMotion.Dynamics): plain data component; the ragdoll physics is not rebuilt.
using UnityEngine;

namespace RootMotion.Dynamics
{
    public class PuppetMaster : MonoBehaviour
    {
        public enum State
        {
            Alive,
            Dead,
            Frozen
        }

        public State state;
        public float pinWeight = 1f;
        public float mappingWeight = 1f;
        public float muscleWeight = 1f;
    }
}
