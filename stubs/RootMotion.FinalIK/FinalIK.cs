// Stand-in for FinalIK (RootMotion.FinalIK): AimIK and Recoil keep their target and weight and move no bones.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public sealed class IKSolverAim
    {
        public Transform target;
        float weight;

        public void SetIKPositionWeight(float _weight)
        {
            weight = _weight;
        }
    }

    public sealed class AimIK : MonoBehaviour
    {
        public IKSolverAim solver = new IKSolverAim();
    }

    public sealed class Recoil : MonoBehaviour
    {
        public void Fire(float _magnitude)
        {
        }
    }
}
