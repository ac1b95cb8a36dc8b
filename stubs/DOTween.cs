// Small working replacement for the DOTween tweening library: DOFade and DOLocalMove, moving their
// value evenly over the duration on the stand-in engine's clock. Not DOTween itself.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOFade(this Image target, float endValue, float duration)
        {
            float start = target.color.a;
            Engine.Run(target, Tween(duration, t => target.color.a = start + (endValue - start) * t));
        }

        public static void DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.localPosition;
            Engine.Run(target, Tween(duration, t => target.localPosition = Vector3.Lerp(start, endValue, t)));
        }

        static IEnumerator Tween(float duration, Action<float> apply)
        {
            float begin = Engine.time;
            for (float t = 0; t < 1; apply(t))
            {
                yield return null;
                t = duration > 0 ? Math.Min(1, (Engine.time - begin) / duration) : 1;
            }
        }
    }
}

namespace DG.Tweening.Core { }

namespace DG.Tweening.Plugins.Options { }
