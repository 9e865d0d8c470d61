// Stand-in for DOTween (DG.Tweening): the Transform shortcuts DOMove, DOScale, DORotate and DOComplete.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // the world position
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.add(new ValueTweener<Vector3>(t, () => t.position, v => t.position = v, endValue, duration, DOTween.lerp_vector3));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.add(new ValueTweener<Vector3>(t, () => t.localScale, v => t.localScale = v, endValue, duration, DOTween.lerp_vector3));
        }

        // the local rotation, by a plain lerp of the euler angles, the start's taken in -180..180
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.add(new ValueTweener<Vector3>(t,
                () => signed_angles(t.localRotation.eulerAngles),
                v => t.localRotation = Quaternion.Euler(v),
                endValue, duration, DOTween.lerp_vector3));
        }

        // every tween of the transform jumps to its end (an endless loop too) and is killed; the count
        public static int DOComplete(this Transform t)
        {
            return DOTween.complete(t);
        }

        static Vector3 signed_angles(Vector3 e) => new Vector3(signed(e.x), signed(e.y), signed(e.z));

        static float signed(float a)
        {
            a %= 360;
            if (a > 180) a -= 360;
            else if (a <= -180) a += 360;
            return a;
        }
    }
}
