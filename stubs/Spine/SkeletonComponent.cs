// Stand-in for what Spine's skeleton components (Spine.Unity) share: the data asset and the skeleton and
// AnimationState made from it; the state is advanced each Update by Time.deltaTime. Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public abstract class SkeletonComponent : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        // Runtime state lives in private fields made on first use, so it exists before Awake and is not shared by copies.
        private SkeletonData _skeletonData;
        private Skeleton _skeleton;
        private AnimationState _state;

        public SkeletonData SkeletonData
        {
            get
            {
                if (_skeletonData == null && skeletonDataAsset != null)
                {
                    _skeletonData = skeletonDataAsset.GetSkeletonData();
                }
                return _skeletonData;
            }
        }

        public Skeleton Skeleton
        {
            get
            {
                if (_skeleton == null && SkeletonData != null)
                {
                    _skeleton = new Skeleton(SkeletonData);
                }
                return _skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                if (_state == null && SkeletonData != null)
                {
                    _state = new AnimationState(SkeletonData);
                }
                return _state;
            }
        }

        private void Update()
        {
            if (_state != null)
            {
                _state.Update(Time.deltaTime);
            }
        }
    }
}
