// Stand-in for Final IK's CCDIK component (RootMotion.FinalIK): solves its IKSolverCCD every LateUpdate while enabled.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class CCDIK : MonoBehaviour
    {
        public IKSolverCCD solver = new IKSolverCCD();
        // Kept for the game's setting; the stand-in does not reset bone rotations.
        public bool fixTransforms = true;

        private void LateUpdate()
        {
            solver.Update();
        }
    }
}
