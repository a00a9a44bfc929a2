// Stand-in for DOTween (DG.Tweening), the tweening plug-in: a small working replacement. Tweens move their value on
// the engine stand-in's clock (once a frame on EngineHost.Ticked, by the scaled Time.deltaTime, so a timeScale of 0
// freezes them), take their start value when they start playing (after any delay), honour SetEase (Linear, OutBack,
// InBack; OutQuad is DOTween's default), SetDelay and SetLoops (Yoyo, -1 for ever), call OnPlay, OnUpdate and
// OnComplete, are killed when done (auto-kill) or when their target is destroyed (safe mode), and can be killed or
// asked about by id or target. All tweens are dropped when the engine is reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onPlay;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool active = true;
        bool playing;
        float delayElapsed;
        float elapsed;

        internal Tween() { }

        // Takes the start value, as DOTween does when a tween starts playing.
        internal abstract void Startup();

        // Sets the value at an eased position: 0 is the start value, 1 the end value (Back eases go past both).
        internal abstract void Apply(float easedPosition);

        internal bool Matches(object targetOrId)
        {
            return targetOrId != null && (Equals(id, targetOrId) || ReferenceEquals(target, targetOrId));
        }

        internal void Advance(float deltaTime)
        {
            if (!active) return;
            UnityEngine.Object unityTarget = target as UnityEngine.Object;
            if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
            {
                DOTween.Remove(this);
                return;
            }
            if (!playing)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay) return;
                deltaTime = delayElapsed - delay;
                Play();
                if (!active) return;
            }
            elapsed += deltaTime;
            bool complete = duration <= 0 || (loops > 0 && elapsed >= duration * loops);
            Goto(complete);
        }

        internal void Complete()
        {
            if (!playing) Play();
            if (active) Goto(true);
        }

        void Play()
        {
            playing = true;
            Startup();
            if (onPlay != null) onPlay();
        }

        void Goto(bool complete)
        {
            int loop;
            float position;
            if (complete)
            {
                loop = Math.Max(loops, 1) - 1;
                position = duration;
            }
            else
            {
                loop = (int)(elapsed / duration);
                position = elapsed - loop * duration;
            }
            // A Yoyo loop of odd number runs backwards, eased from the end.
            if (loopType == LoopType.Yoyo && loop % 2 == 1) position = duration - position;
            Apply(Evaluate(duration > 0 ? position / duration : 1f));
            if (onUpdate != null && active) onUpdate();
            if (complete && active)
            {
                DOTween.Remove(this);
                if (onComplete != null) onComplete();
            }
        }

        float Evaluate(float t)
        {
            const float overshoot = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InBack:
                    return t * t * ((overshoot + 1) * t - overshoot);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((overshoot + 1) * t + overshoot) + 1;
                default:
                    return -t * (t - 2);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineHost.Ticked += Update;
            EngineHost.Resetting += () =>
            {
                foreach (Tween t in tweens) t.active = false;
                tweens.Clear();
            };
        }

        public static Core.TweenerCore<float, float, Plugins.Options.FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new Core.TweenerCore<float, float, Plugins.Options.FloatOptions>(getter, setter, endValue, duration, null,
                (from, to, t) => from + (to - from) * t));
        }

        /// <summary>
        /// The alsoCheckIfIsPlaying argument is ignored here, so any active tween that matches
        /// counts, including one still waiting out its delay. In DOTween, passing true makes the
        /// call return true only for a tween that is playing and not paused.
        /// </summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in tweens)
            {
                if (t.active && t.Matches(targetOrId)) return true;
            }
            return false;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int killed = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !t.Matches(targetOrId)) continue;
                if (complete && t.loops > 0) t.Complete();
                Remove(t);
                killed++;
            }
            return killed;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            tween.active = false;
            tweens.Remove(tween);
        }

        // Tweens made while this frame's tweens run (in a callback) start on the next frame.
        static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween t in tweens.ToArray()) t.Advance(deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        // -1 loops for ever; with Yoyo each loop is one way.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            t.id = objectId;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Core.TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Core.TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions>(
                () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, target,
                (from, to, t) => new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t)));
        }

        // Moves only the world x; y and z stay whatever they are meanwhile.
        public static Core.TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new Core.TweenerCore<Vector3, Vector3, Plugins.Options.VectorOptions>(
                () => target.position,
                v =>
                {
                    Vector3 p = target.position;
                    p.x = snapping ? (float)Math.Round(v.x) : v.x;
                    target.position = p;
                },
                new Vector3(endValue, 0, 0), duration, target,
                (from, to, t) => new Vector3(from.x + (to.x - from.x) * t, from.y, from.z)));
        }
    }

    public static class DOTweenModuleUI
    {
        // Fades the alpha only; the colour's r, g, b stay whatever they are meanwhile.
        public static Core.TweenerCore<Color, Color, Plugins.Options.ColorOptions> DOFade(this UnityEngine.UI.Image target, float endValue, float duration)
        {
            return DOTween.Add(new Core.TweenerCore<Color, Color, Plugins.Options.ColorOptions>(
                () => target.color,
                c =>
                {
                    Color current = target.color;
                    current.a = c.a;
                    target.color = current;
                },
                new Color(0, 0, 0, endValue), duration, target,
                (from, to, t) => new Color(from.r, from.g, from.b, from.a + (to.a - from.a) * t)));
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly T2 endValue;
        readonly Func<T1, T2, float, T1> interpolate;
        T1 startValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, object target, Func<T1, T2, float, T1> interpolate)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.target = target;
            this.interpolate = interpolate;
        }

        internal override void Startup() { startValue = getter(); }

        internal override void Apply(float easedPosition) { setter(interpolate(startValue, endValue, easedPosition)); }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }
}
