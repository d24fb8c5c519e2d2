// Stand-in for DOTween's UI module (DG.Tweening): fades of a CanvasGroup's alpha and an Image's colour alpha.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.alpha, a => target.alpha = a, endValue, duration, Lerp);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this Image target, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, Lerp);
        }

        static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }
    }
}
