// Stand-in for Final IK (RootMotion.FinalIK, RootMotion.Demos): plain data components; the IK solvers are not rebuilt.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKSolver
    {
        [System.Serializable]
        public class Bone
        {
            public Transform transform;
        }
    }

    [System.Serializable]
    public class IKSolverAim : IKSolver
    {
        public Transform transform;
        public Transform target;
        public Bone[] bones = new Bone[0];
    }

    [System.Serializable]
    public class IKSolverLimb : IKSolver
    {
        public Transform target;
        public Bone bone1 = new Bone();
        public Bone bone2 = new Bone();
        public Bone bone3 = new Bone();
    }

    /// <summary>
    /// Nothing is solved; Final IK aims the bones every frame.
    /// </summary>
    public class AimIK : MonoBehaviour
    {
        public IKSolverAim solver = new IKSolverAim();
    }

    public class LimbIK : MonoBehaviour
    {
        public IKSolverLimb solver = new IKSolverLimb();
    }

    public class AimController : MonoBehaviour
    {
        public Transform target;
        public float weight = 1f;
    }
}

namespace RootMotion.Demos
{
    public class SecondHandOnGun : MonoBehaviour
    {
    }
}
