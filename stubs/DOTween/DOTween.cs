// Stand-in for DOTween (DG.Tweening): the DO… tweens the game starts, advanced on EngineLoop frames.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InCubic, InExpo }

    public static class DOTween
    {
        /// <summary>
        /// Does nothing in this stub, unlike DOTween, whose Init sets up its engine and settings;
        /// here tweens run from EngineLoop frames without it.
        /// </summary>
        public static void Init()
        {
        }
    }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        internal readonly Component target;
        readonly float duration;
        readonly Action<float> apply; // gets the eased progress; 1 means the end value
        double elapsed;
        /// <summary>
        /// New tweens ease linearly here, while DOTween's default ease is OutQuad; only Linear,
        /// InCubic and InExpo exist in this stub.
        /// </summary>
        Ease ease = Ease.Linear;
        Action onComplete;

        static Tween()
        {
            EngineLoop.frameUpdate += tick;
            EngineLoop.resetting += running.Clear;
        }

        internal Tween(Component target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tween SetEase(Ease e)
        {
            ease = e;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        // Callbacks may start or complete tweens, so every pass walks a snapshot.
        static void tick()
        {
            foreach (Tween tw in running.ToArray())
            {
                if (!running.Contains(tw))
                {
                    continue;
                }
                if (tw.target == null)
                {
                    running.Remove(tw);
                    continue;
                }
                tw.elapsed += Time.deltaTime;
                if (tw.elapsed >= tw.duration - 1e-5)
                {
                    tw.complete();
                }
                else
                {
                    float t = (float)(tw.elapsed / tw.duration);
                    tw.apply(tw.ease == Ease.InCubic ? t * t * t : tw.ease == Ease.InExpo ? (float)Math.Pow(2, 10 * (t - 1)) : t);
                }
            }
        }

        void complete()
        {
            running.Remove(this);
            apply(1f);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal static int completeAll(Component target)
        {
            int n = 0;
            foreach (Tween tw in running.ToArray())
            {
                if (tw.target == target && running.Contains(tw))
                {
                    tw.complete();
                    n++;
                }
            }
            return n;
        }
    }

    public static class ShortcutExtensions
    {
        static float lerp(float a, float b, float t)
        {
            return t >= 1f ? b : a + (b - a) * t;
        }

        static Vector3 lerp(Vector3 a, Vector3 b, float t)
        {
            return t >= 1f ? b : a + (b - a) * t;
        }

        static Color lerp(Color a, Color b, float t)
        {
            return new Color(lerp(a.r, b.r, t), lerp(a.g, b.g, t), lerp(a.b, b.b, t), lerp(a.a, b.a, t));
        }

        // Damped back-and-forth around the start that is exactly back at the start at the end.
        static Vector3 punch(Vector3 start, Vector3 punch, int vibrato, float t)
        {
            return t >= 1f ? start : start + punch * ((float)Math.Sin(Math.PI * Math.Max(1, vibrato) * t) * (1f - t));
        }

        public static Tween DOFade(this CanvasGroup cg, float end, float duration)
        {
            float s = cg.alpha;
            return new Tween(cg, duration, t => cg.alpha = lerp(s, end, t));
        }

        public static Tween DOFade(this AudioSource src, float end, float duration)
        {
            float s = src.volume;
            return new Tween(src, duration, t => src.volume = lerp(s, end, t));
        }

        public static Tween DOFade(this TextMeshPro tmp, float end, float duration)
        {
            Color s = tmp.color;
            return new Tween(tmp, duration, t => tmp.color = new Color(s.r, s.g, s.b, lerp(s.a, end, t)));
        }

        public static Tween DOMove(this Transform tr, Vector3 end, float duration)
        {
            Vector3 s = tr.position;
            return new Tween(tr, duration, t => tr.position = lerp(s, end, t));
        }

        public static Tween DOLocalMove(this Transform tr, Vector3 end, float duration)
        {
            Vector3 s = tr.localPosition;
            return new Tween(tr, duration, t => tr.localPosition = lerp(s, end, t));
        }

        public static Tween DOLocalJump(this Transform tr, Vector3 end, float power, int numJumps, float duration)
        {
            Vector3 s = tr.localPosition;
            return new Tween(tr, duration, t =>
            {
                float f = t * numJumps % 1f;
                tr.localPosition = lerp(s, end, t) + (t >= 1f ? Vector3.zero : Vector3.up * (power * 4f * f * (1f - f)));
            });
        }

        /// <summary>
        /// elasticity is ignored here and the shake always swings to both sides of the start,
        /// unlike DOTween, where an elasticity of 0 keeps it between the punch and the start.
        /// </summary>
        public static Tween DOPunchPosition(this Transform tr, Vector3 punchBy, float duration, int vibrato, float elasticity = 1f)
        {
            Vector3 s = tr.localPosition;
            return new Tween(tr, duration, t => tr.localPosition = punch(s, punchBy, vibrato, t));
        }

        /// <summary>
        /// elasticity is ignored here as well, unlike DOTween.
        /// </summary>
        public static Tween DOPunchScale(this Transform tr, Vector3 punchBy, float duration, int vibrato, float elasticity)
        {
            Vector3 s = tr.localScale;
            return new Tween(tr, duration, t => tr.localScale = punch(s, punchBy, vibrato, t));
        }

        public static Tween DOColor(this SpriteRenderer sr, Color end, float duration)
        {
            Color s = sr.color;
            return new Tween(sr, duration, t => sr.color = lerp(s, end, t));
        }

        public static Tween DOColor(this Image img, Color end, float duration)
        {
            Color s = img.color;
            return new Tween(img, duration, t => img.color = lerp(s, end, t));
        }

        public static Tween DOValue(this Slider slider, float end, float duration)
        {
            float s = slider.value;
            return new Tween(slider, duration, t => slider.value = lerp(s, end, t));
        }

        public static Tween DOFillAmount(this Image img, float end, float duration)
        {
            float s = img.fillAmount;
            return new Tween(img, duration, t => img.fillAmount = lerp(s, end, t));
        }

        // Jumps every running tween on this target to its end and runs its OnComplete.
        public static int DOComplete(this Component target)
        {
            return Tween.completeAll(target);
        }
    }
}
