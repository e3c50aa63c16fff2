// Stand-in for spine-unity's SkeletonAnimation: a component that advances its AnimationState each
// frame. Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Spine.AnimationState state = new Spine.AnimationState();

        /// <summary>
        /// The animation now on track 0.
        /// </summary>
        public string AnimationName
        {
            get
            {
                var entry = state.GetCurrent(0);
                return entry == null ? null : entry.AnimationName;
            }
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
