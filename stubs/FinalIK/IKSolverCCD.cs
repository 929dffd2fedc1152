// Stand-in for Final IK's IKSolverCCD (RootMotion.FinalIK): a bone chain solved by cyclic coordinate descent in the
// XY plane (each bone turns about world z so the chain's last bone swings toward the target).
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [System.Serializable]
    public class IKSolverCCD
    {
        public Transform target;
        // Solving stops once the last bone is within this distance of the target.
        public float tolerance;
        public int maxIterations = 4;
        public bool useRotationLimits = true;
        public bool XY;

        private readonly List<Transform> _bones = new List<Transform>();

        // The chain is what AddBone/SetChain give; the root needs no setup here.
        public void Initiate(Transform root)
        {
        }

        public void AddBone(Transform bone)
        {
            _bones.Add(bone);
        }

        public void SetChain(Transform[] hierarchy, Transform root)
        {
            _bones.Clear();
            _bones.AddRange(hierarchy);
        }

        internal void Update()
        {
            if (target == null || _bones.Count < 2)
            {
                return;
            }
            Transform last = _bones[_bones.Count - 1];
            for (int iteration = 0; iteration < maxIterations; iteration++)
            {
                if (Distance2D(last.position, target.position) <= tolerance)
                {
                    return;
                }
                for (int i = _bones.Count - 2; i >= 0; i--)
                {
                    Transform bone = _bones[i];
                    Vector3 toEnd = last.position - bone.position;
                    Vector3 toTarget = target.position - bone.position;
                    if ((toEnd.x == 0f && toEnd.y == 0f) || (toTarget.x == 0f && toTarget.y == 0f))
                    {
                        continue;
                    }
                    float angle = (Mathf.Atan2(toTarget.y, toTarget.x) - Mathf.Atan2(toEnd.y, toEnd.x)) * Mathf.Rad2Deg;
                    bone.rotation = Quaternion.AngleAxis(angle, Vector3.forward) * bone.rotation;
                }
            }
        }

        private static float Distance2D(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            return Mathf.Sqrt(dx * dx + dy * dy);
        }
    }
}
