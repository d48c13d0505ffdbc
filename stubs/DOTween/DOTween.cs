// Stand-in for DOTween (DG.Tweening), written from what this project calls: tweens move their value
// over the duration with DOTween's default ease (OutQuad) as frames run, then call onComplete.
// A tween whose target is destroyed stops. Not DOTween.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public TweenCallback onComplete;
        internal Object target;
        internal Action<float> apply;
        internal float duration;
        internal float elapsed;
    }

    public class Tweener : Tween
    {
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            // This stub reads the start value when the tween is created, while DOTween reads it
            // when the tween first starts on a later update; DOScale and DOFade below do the same.
            Vector3 from = target.localPosition;
            return TweenRunner.Add(target, duration, t => target.localPosition = from + (endValue - from) * t);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return TweenRunner.Add(target, duration, t => target.localScale = from + (Vector3.one * endValue - from) * t);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return TweenRunner.Add(target, duration, t => target.alpha = from + (endValue - from) * t);
        }
    }

    /// <summary>
    /// Runs the tweens each frame from a kept object, as DOTween does.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner runner;
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Object target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                DontDestroyOnLoad(runner);
            }
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                float t = Math.Min(1f, tween.elapsed / tween.duration);
                tween.apply(t * (2f - t));
                if (t >= 1f)
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}
