// Stand-in for the HOTween tween library: tweens that move a named field each frame, on coroutines of one hidden object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
    public enum EaseType
    {
        Linear,
        EaseInOutQuad,
        EaseInOutCubic
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum PathType
    {
        Linear
    }

    public static class HOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static MonoBehaviour runner;

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            if (runner == null)
                runner = new GameObject("HOTween").AddComponent<MonoBehaviour>();
            tweens.RemoveAll(tweener => tweener.done);
            Tweener tween = new Tweener(target, duration, parms);
            tweens.Add(tween);
            runner.StartCoroutine(tween.Run());
            return tween;
        }

        public static Tweener To(object target, float duration, string property, object endValue)
        {
            return To(target, duration, new TweenParms().Prop(property, endValue));
        }

        public static void Kill(object target)
        {
            foreach (Tweener tween in tweens.Where(tweener => tweener.target == target))
                tween.done = true;
        }
    }

    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, ABSTweenPlugin>> props = new List<KeyValuePair<string, ABSTweenPlugin>>();
        internal int loops = 1;
        internal LoopType loopType;
        internal EaseType ease;
        internal Action onStart, onComplete;

        public TweenParms Prop(string name, object endValue)
        {
            props.Add(new KeyValuePair<string, ABSTweenPlugin>(name, endValue as ABSTweenPlugin ?? new PlugLerp(endValue)));
            return this;
        }

        /// <summary>
        /// The id is dropped here, unlike HOTween, which keeps it on the tween.
        /// </summary>
        public TweenParms IntId(int id) => this;

        public TweenParms Loops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public TweenParms Ease(EaseType ease)
        {
            this.ease = ease;
            return this;
        }

        public TweenParms OnStart(Action callback)
        {
            onStart = callback;
            return this;
        }

        public TweenParms OnComplete(Action callback)
        {
            onComplete = callback;
            return this;
        }
    }

    public class Tweener
    {
        internal readonly object target;
        readonly float duration;
        readonly TweenParms parms;
        internal bool done;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
        }

        public IEnumerator WaitForCompletion()
        {
            while (!done)
                yield return null;
        }

        internal IEnumerator Run()
        {
            // Names are looked up as fields only, unlike HOTween, which tweens properties as well.
            FieldInfo[] fields = parms.props.Select(prop => target.GetType().GetField(prop.Key)).ToArray();
            object[] starts = fields.Select(field => field.GetValue(target)).ToArray();
            parms.onStart?.Invoke();
            for (int loop = 0; parms.loops < 0 || loop < parms.loops; loop++)
            {
                int frames = 0;
                float t;
                do
                {
                    yield return null;
                    if (done)
                        yield break;
                    t = duration <= 0 ? 1 : Math.Min(1, ++frames * Time.deltaTime / duration);
                    Apply(fields, starts, parms.loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t);
                } while (t < 1);
            }
            done = true;
            parms.onComplete?.Invoke();
        }

        void Apply(FieldInfo[] fields, object[] starts, float t)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                ABSTweenPlugin plugin = parms.props[i].Value;
                float eased = Eased(plugin.ownEase ? plugin.ease : parms.ease, t);
                fields[i].SetValue(target, plugin.Evaluate(starts[i], fields[i].GetValue(target), eased));
            }
        }

        static float Eased(EaseType ease, float t)
        {
            switch (ease)
            {
                case EaseType.EaseInOutQuad:
                    return t < .5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case EaseType.EaseInOutCubic:
                    return t < .5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                default:
                    return t;
            }
        }
    }
}

namespace Holoville.HOTween.Plugins
{
    public abstract class ABSTweenPlugin
    {
        internal EaseType ease;
        internal bool ownEase;

        protected ABSTweenPlugin()
        {
        }

        protected ABSTweenPlugin(EaseType ease)
        {
            this.ease = ease;
            ownEase = true;
        }

        // The value at eased progress t from the start value; current is the value as it is now.
        internal abstract object Evaluate(object start, object current, float t);
    }

    class PlugLerp : ABSTweenPlugin
    {
        readonly object end;

        internal PlugLerp(object end)
        {
            this.end = end;
        }

        internal override object Evaluate(object start, object current, float t)
        {
            if (start is Color from)
            {
                Color to = (Color)end;
                return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
            }
            return (Vector3)start + ((Vector3)end - (Vector3)start) * t;
        }
    }

    public class PlugQuaternion : ABSTweenPlugin
    {
        readonly Vector3 euler;
        readonly bool relative;

        public PlugQuaternion(Vector3 euler, EaseType ease, bool relative) : base(ease)
        {
            this.euler = euler;
            this.relative = relative;
        }

        // Angles are never wrapped here, so every turn is kept as it is.
        public PlugQuaternion Beyond360() => this;

        internal override object Evaluate(object start, object current, float t)
        {
            Vector3 from = ((Quaternion)start).eulerAngles;
            Vector3 to = relative ? from + euler : euler;
            return Quaternion.Euler(from + (to - from) * t);
        }
    }

    // Moves one axis alone, so a tween of the other axis on the same vector runs beside it.
    public class PlugVector3X : ABSTweenPlugin
    {
        readonly float end;
        readonly bool alongY;

        public PlugVector3X(float x, EaseType ease) : this(x, ease, false)
        {
        }

        protected PlugVector3X(float end, EaseType ease, bool alongY) : base(ease)
        {
            this.end = end;
            this.alongY = alongY;
        }

        internal override object Evaluate(object start, object current, float t)
        {
            Vector3 from = (Vector3)start;
            Vector3 value = (Vector3)current;
            if (alongY)
                value.y = from.y + (end - from.y) * t;
            else
                value.x = from.x + (end - from.x) * t;
            return value;
        }
    }

    public class PlugVector3Y : PlugVector3X
    {
        public PlugVector3Y(float y, EaseType ease) : base(y, ease, true)
        {
        }
    }

    // A linear path: each leg between two points takes an equal share of the time.
    public class PlugVector3Path : ABSTweenPlugin
    {
        readonly Vector3[] points;

        /// <summary>
        /// The path type is not used, and every path runs in straight legs, unlike HOTween, which
        /// curves a path unless it is given Linear.
        /// </summary>
        public PlugVector3Path(Vector3[] points, PathType pathType)
        {
            this.points = points;
        }

        internal override object Evaluate(object start, object current, float t)
        {
            float along = t * (points.Length - 1);
            int leg = Math.Min((int)along, points.Length - 2);
            return points[leg] + (points[leg + 1] - points[leg]) * (along - leg);
        }
    }
}
