// Stand-in for DOTween's shortcut and settings extension methods (Demigiant), not the real library:
// the shortcuts the game calls, the tween settings, and Play/Complete.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Material target, Color endValue, float duration)
            => DOTween.To(target, () => target.color, x => target.color = x, endValue, duration,
                (a, b, p) => new Color(DOTween.Lerp(a.r, b.r, p), DOTween.Lerp(a.g, b.g, p), DOTween.Lerp(a.b, b.b, p), DOTween.Lerp(a.a, b.a, p)));

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOTween.To(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration,
                (a, b, p) => a + (b - a) * p);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class ShortcutExtensions43
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => DOTween.To(target, () => target.color.a, x =>
            {
                var color = target.color;
                color.a = x;
                target.color = color;
            }, endValue, duration, DOTween.Lerp);
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
            => DOTween.To(target, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, DOTween.Lerp);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        // Append puts the tween at the end of the sequence, Join at the start of the last one added.
        public static Sequence Append(this Sequence s, Tween t) => s.Insert(s.duration, t);
        public static Sequence Join(this Sequence s, Tween t) => s.Insert(s.lastAt, t);
    }

    public static class TweenExtensions
    {
        // Tweens play on their own from creation (DOTween's auto-play), so Play has nothing left to start.
        public static T Play<T>(this T t) where T : Tween => t;

        // Jumps to the end at once: the end value is set, OnComplete fires, and an auto-kill tween is killed.
        public static void Complete(this Tween t)
        {
            if (t.killed || t.complete) return;
            t.Goto(t.duration, false);
            if (t.autoKill) t.killed = true;
        }
    }
}
