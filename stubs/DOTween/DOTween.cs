// Stand-in for DOTween (DG.Tweening): the static DOTween class, its getter/setter delegates and the ease names.
// Keeps every live tween in one list; the UnityEngine stand-in's player loop calls ManualUpdate once a frame
// with the scaled delta time (so Time.timeScale = 0 freezes tweens) and KillAll on reset.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Unset means the default, OutQuad
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutElastic,
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        // tweens every channel of a colour
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return add(new ValueTweener<Color>(null, () => getter(), c => setter(c), endValue, duration, lerp_color));
        }

        // tweens only the alpha: the other channels stay as the getter gives them each frame
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endAlpha, float duration)
        {
            return add(new ValueTweener<float>(null,
                () => getter().a,
                alpha => { Color c = getter(); c.a = alpha; setter(c); },
                endAlpha, duration, lerp_float));
        }

        // advances every live tween; tweens made meanwhile (by a setter) start on the next call
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target_lost()) { t.active = false; continue; }
                if (t.advance(deltaTime)) t.active = false;
            }
            tweens.RemoveAll(t => !t.active);
        }

        public static int KillAll()
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.active) n++;
                t.active = false;
            }
            tweens.Clear();
            return n;
        }

        internal static T add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        // jumps every live tween of a transform to its end and kills it
        internal static int complete(Transform target)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                t.active = false;
                t.complete();
                n++;
            }
            tweens.RemoveAll(t => !t.active);
            return n;
        }

        internal static float lerp_float(float a, float b, float k) => a + (b - a) * k;

        internal static Vector3 lerp_vector3(Vector3 a, Vector3 b, float k) =>
            new Vector3(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k);

        internal static Color lerp_color(Color a, Color b, float k) =>
            new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
    }
}
