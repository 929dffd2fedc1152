// Stand-in for Spine's SkeletonData (Spine runtime): the list of animations a skeleton has.
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public List<Animation> Animations = new List<Animation>();

        public Animation FindAnimation(string animationName)
        {
            for (int i = 0; i < Animations.Count; i++)
            {
                if (Animations[i].Name == animationName)
                {
                    return Animations[i];
                }
            }
            return null;
        }
    }
}
