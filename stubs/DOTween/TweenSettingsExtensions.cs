// Stand-in for DOTween (DG.Tweening): SetLoops and SetEase, chained after a tween is made.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // -1 (any negative): for ever; n: n times; each loop restarts from the start value
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
