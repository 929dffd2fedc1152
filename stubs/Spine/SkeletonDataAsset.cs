// Stand-in for Spine's SkeletonDataAsset (Spine.Unity): the host fills animationNames (and optionally
// animationDurations, seconds, parallel to the names; missing or non-positive entries mean 1 s).
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public List<string> animationNames = new List<string>();
        public List<float> animationDurations = new List<float>();

        public SkeletonData GetSkeletonData()
        {
            SkeletonData data = new SkeletonData();
            for (int i = 0; i < animationNames.Count; i++)
            {
                float duration = 1f;
                if (animationDurations != null && i < animationDurations.Count && animationDurations[i] > 0f)
                {
                    duration = animationDurations[i];
                }
                data.Animations.Add(new Animation(animationNames[i], duration));
            }
            return data;
        }
    }
}
