// Stand-in for the Spine runtime for Unity (Spine.Unity): the SkeletonAnimation component and SkeletonExtensions.
// Draws nothing and holds no skeleton data: it keeps the animation state (what plays on each track, and
// how far it has run) and the skeleton's colour and bones, which stand at the component's transform.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // made with the component: the engine stand-in may hand one out without calling Awake
        public Spine.AnimationState state = new Spine.AnimationState();
        public Spine.Skeleton skeleton = new Spine.Skeleton();
        public float timeScale = 1;

        // the name of the animation last set on track 0; "" before any
        public string AnimationName => state.current(0)?.animation_name ?? "";

        // called by the engine stand-in once a frame, as Unity does
        void Update()
        {
            state.update(Time.deltaTime * timeScale);
        }
    }

    public static class SkeletonExtensions
    {
        // every bone stands at the skeleton's transform
        public static Vector3 GetWorldPosition(this Spine.Bone bone, Transform spineGameObjectTransform)
        {
            return spineGameObjectTransform.position;
        }
    }
}
