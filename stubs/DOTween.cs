// Stand-in for DOTween (DG.Tweening): tweens and sequences with ease, delay, loops, callbacks and Kill,
// advanced by UnityEngine.Engine.Frame and ending at their target values.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	public enum UpdateType { Normal, Late, Fixed, Manual }
	public delegate void TweenCallback();

	public abstract class Tween
	{
		public object target;
		internal float duration, delay, elapsed;
		internal int loops = 1, loopsDone;
		internal LoopType loopType;
		internal bool autoKill = true, ignoreTimeScale, started, completed, killed, inSequence, playing = true;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete, onStart, onUpdate, onKill;

		protected Tween() { DOTween.Add(this); }
		public float Duration() => duration;
		public bool IsPlaying() => playing && !completed && !killed;
		public bool IsActive() => !killed;
		public bool IsComplete() => completed;
		public void Kill(bool complete = false)
		{
			if (killed) return;
			if (complete && !completed) Goto(duration * Math.Max(loops, 1) + delay);
			killed = true;
			target = null;
			DOTween.Remove(this);
			onKill?.Invoke();
		}
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Complete() { if (!completed) Goto(duration * Math.Max(loops, 1) + delay); }
		public void Restart() { elapsed = 0; loopsDone = 0; completed = false; playing = true; Apply(0); }

		protected abstract void Begin();
		protected abstract void Apply(float position);

		// Moves the tween to 'time' seconds from its start (its delay included).
		internal void Goto(float time)
		{
			if (killed || completed) return;
			elapsed = time;
			float t = elapsed - delay;
			if (t < 0) return;
			if (!started) { started = true; Begin(); onStart?.Invoke(); }
			int loopsWanted = loops < 0 ? int.MaxValue : Math.Max(loops, 1);
			float d = duration <= 0 ? 0 : duration;
			int loop = d <= 0 ? loopsWanted : (int)Math.Min(t / d, loopsWanted);
			if (loop >= loopsWanted)
			{
				Apply(loopType == LoopType.Yoyo && loopsWanted % 2 == 0 ? 0 : 1);
				onUpdate?.Invoke();
				completed = true;
				onComplete?.Invoke();
				if (autoKill && !inSequence) Kill();
				return;
			}
			float p = d <= 0 ? 1 : (t - loop * d) / d;
			// LoopType.Incremental plays as Restart here; in DOTween each incremental loop
			// continues from the value where the previous loop ended.
			Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
			onUpdate?.Invoke();
		}
		internal void Step(float dt, float unscaledDt)
		{
			if (playing && !killed && !completed) Goto(elapsed + (ignoreTimeScale ? unscaledDt : dt));
		}
		internal float Ease01(float p) => EaseFunc.Evaluate(ease, p);
	}

	public class Tweener : Tween
	{
		readonly Func<Action<float>> setup;
		Action<float> apply;
		internal Tweener(object target, float duration, Func<Action<float>> setup)
		{
			this.target = target; this.duration = duration; this.setup = setup;
		}
		protected override void Begin() { apply = setup(); }
		protected override void Apply(float p) { if (apply == null) Begin(); apply(Ease01(p)); }
	}

	public sealed class Sequence : Tween
	{
		class Item { public float at; public Tween tween; public TweenCallback callback; public bool called; }
		readonly List<Item> items = new List<Item>();
		float lastStart;
		internal Sequence() { ease = Ease.Linear; }
		Sequence Add(float at, Tween t)
		{
			if (t == null) return this;
			t.inSequence = true;
			DOTween.Remove(t);
			items.Add(new Item { at = at, tween = t });
			duration = Math.Max(duration, at + t.delay + t.duration * Math.Max(t.loops, 1));
			return this;
		}
		public Sequence Append(Tween t) { lastStart = duration; return Add(duration, t); }
		public Sequence Join(Tween t) => Add(lastStart, t);
		public Sequence Insert(float at, Tween t) => Add(at, t);
		public Sequence Prepend(Tween t)
		{
			float shift = t.delay + t.duration * Math.Max(t.loops, 1);
			foreach (Item i in items) i.at += shift;
			duration += shift;
			return Add(0, t);
		}
		public Sequence AppendInterval(float d) { lastStart = duration; duration += d; return this; }
		public Sequence PrependInterval(float d) { foreach (Item i in items) i.at += d; duration += d; return this; }
		public Sequence AppendCallback(TweenCallback cb) { items.Add(new Item { at = duration, callback = cb }); return this; }
		public Sequence InsertCallback(float at, TweenCallback cb) { items.Add(new Item { at = at, callback = cb }); duration = Math.Max(duration, at); return this; }
		protected override void Begin() { }
		protected override void Apply(float p)
		{
			float time = Ease01(p) * duration;
			foreach (Item i in items.ToArray())
			{
				if (i.callback != null)
				{
					if (!i.called && time >= i.at) { i.called = true; i.callback(); }
					continue;
				}
				if (time < i.at) continue;
				i.tween.completed = false;
				i.tween.Goto(time - i.at);
			}
			if (p <= 0) foreach (Item i in items) i.called = false;
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> active = new List<Tween>();
		public static bool defaultAutoKill = true;
		static DOTween() { Engine.FrameHooks += Update; }
		internal static void Add(Tween t) { active.Add(t); t.autoKill = defaultAutoKill; }
		internal static void Remove(Tween t) => active.Remove(t);
		static void Update(float dt, float unscaledDt) { foreach (Tween t in active.ToArray()) t.Step(dt, unscaledDt); }
		public static Sequence Sequence() => new Sequence();
		public static int Kill(object target, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in active.ToArray()) if (t.target != null && t.target.Equals(target)) { t.Kill(complete); n++; }
			return n;
		}
		public static void KillAll(bool complete = false) { foreach (Tween t in active.ToArray()) t.Kill(complete); }
		/// <summary>
		/// Counts every live tween, paused ones and ones still waiting out a delay included;
		/// DOTween counts only tweens that are playing.
		/// </summary>
		public static int TotalPlayingTweens() => active.Count;
		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
			=> new Tweener(null, duration, () => { float from = getter(); return p => setter(from + (endValue - from) * p); });
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType type) where T : Tween { t.loops = loops; t.loopType = type; return t; }
		public static T SetAutoKill<T>(this T t) where T : Tween { t.autoKill = true; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
		public static T SetUpdate<T>(this T t, bool ignoreTimeScale) where T : Tween { t.ignoreTimeScale = ignoreTimeScale; return t; }
		/// <summary>
		/// The update type is ignored and every tween steps on Engine.Frame; DOTween runs Late,
		/// Fixed and Manual tweens in their own update loops.
		/// </summary>
		public static T SetUpdate<T>(this T t, UpdateType type, bool ignoreTimeScale = false) where T : Tween { t.ignoreTimeScale = ignoreTimeScale; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
		/// <summary>
		/// The id is dropped here, so DOTween.Kill with that id finds nothing; in DOTween a tween
		/// can be killed or looked up by its id.
		/// </summary>
		public static T SetId<T>(this T t, object id) where T : Tween => t;
		/// <summary>
		/// Ignored here; in DOTween SetRelative makes the end value an offset from the start value.
		/// </summary>
		public static T SetRelative<T>(this T t) where T : Tween => t;
		public static T OnComplete<T>(this T t, TweenCallback cb) where T : Tween { t.onComplete = cb; return t; }
		public static T OnStart<T>(this T t, TweenCallback cb) where T : Tween { t.onStart = cb; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback cb) where T : Tween { t.onUpdate = cb; return t; }
		public static T OnKill<T>(this T t, TweenCallback cb) where T : Tween { t.onKill = cb; return t; }
	}

	public static class TweenExtensions
	{
		public static void Kill(this Tween t) => t.Kill(false);
	}

	public static class ShortcutExtensions
	{
		static Tweener Move(Transform t, float d, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> to)
			=> new Tweener(t, d, () => { Vector3 from = get(), end = to(from); return p => set(Vector3.LerpUnclamped(from, end, p)); });
		/// <summary>
		/// snapping is ignored in these moves; in DOTween it rounds the tweened values to whole
		/// numbers.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 to, float d, bool snapping = false) => Move(t, d, () => t.position, v => t.position = v, f => to);
		/// <summary>
		/// Writes the whole position, holding y and z at their starting values; DOTween's DOMoveX
		/// changes only x, so other changes to y and z survive there.
		/// </summary>
		public static Tweener DOMoveX(this Transform t, float to, float d, bool snapping = false) => Move(t, d, () => t.position, v => t.position = v, f => new Vector3(to, f.y, f.z));
		public static Tweener DOMoveY(this Transform t, float to, float d, bool snapping = false) => Move(t, d, () => t.position, v => t.position = v, f => new Vector3(f.x, to, f.z));
		public static Tweener DOLocalMove(this Transform t, Vector3 to, float d, bool snapping = false) => Move(t, d, () => t.localPosition, v => t.localPosition = v, f => to);
		public static Tweener DOLocalMoveX(this Transform t, float to, float d, bool snapping = false) => Move(t, d, () => t.localPosition, v => t.localPosition = v, f => new Vector3(to, f.y, f.z));
		public static Tweener DOLocalMoveY(this Transform t, float to, float d, bool snapping = false) => Move(t, d, () => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, to, f.z));
		public static Tweener DOScale(this Transform t, Vector3 to, float d) => Move(t, d, () => t.localScale, v => t.localScale = v, f => to);
		public static Tweener DOScale(this Transform t, float to, float d) => t.DOScale(new Vector3(to, to, to), d);
		public static Tweener DORotate(this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast)
			=> new Tweener(t, d, () =>
			{
				Vector3 from = t.eulerAngles;
				if (mode == RotateMode.Fast) return p => t.rotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), p);
				Vector3 end = mode == RotateMode.FastBeyond360 ? to : from + to;
				return p => t.eulerAngles = Vector3.LerpUnclamped(from, end, p);
			});
		/// <summary>
		/// mode is ignored and the rotation always takes the shortest path; DOTween honours
		/// RotateMode here as in DORotate.
		/// </summary>
		public static Tweener DOLocalRotate(this Transform t, Vector3 to, float d, RotateMode mode = RotateMode.Fast)
			=> new Tweener(t, d, () => { Quaternion from = t.localRotation, end = Quaternion.Euler(to); return p => t.localRotation = Quaternion.Slerp(from, end, p); });
		public static Tweener DORotateQuaternion(this Transform t, Quaternion to, float d)
			=> new Tweener(t, d, () => { Quaternion from = t.rotation; return p => t.rotation = Quaternion.Slerp(from, to, p); });
		public static Tweener DOFade(this Material m, float to, float d)
			=> new Tweener(m, d, () => { float from = m.color.a; return p => m.color.a = from + (to - from) * p; });
		public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
		public static int DOKill(this Material m, bool complete = false) => DOTween.Kill(m, complete);
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOFade(this Graphic g, float to, float d)
			=> new Tweener(g, d, () => { float from = g.color.a; return p => g.color.a = from + (to - from) * p; });
		public static Tweener DOColor(this Graphic g, Color to, float d)
			=> new Tweener(g, d, () => { Color from = g.color; return p => g.color = Color.Lerp(from, to, p); });
		public static Tweener DOFade(this CanvasGroup g, float to, float d)
			=> new Tweener(g, d, () => { float from = g.alpha; return p => g.alpha = from + (to - from) * p; });
		public static Tweener DOValue(this Slider s, float to, float d)
			=> new Tweener(s, d, () => { float from = s.value; return p => s.value = from + (to - from) * p; });
		public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float d, bool snapping = false)
			=> new Tweener(t, d, () => { Vector2 from = t.anchoredPosition; return p => t.anchoredPosition = from + (to - from) * p; });
		public static Tweener DOFillAmount(this Image i, float to, float d)
			=> new Tweener(i, d, () => { float from = i.fillAmount; return p => i.fillAmount = from + (to - from) * p; });
	}

	static class EaseFunc
	{
		public static float Evaluate(Ease e, float p)
		{
			const float s = 1.70158f;
			switch (e)
			{
				case Ease.Linear: return p;
				case Ease.InSine: return 1 - (float)Math.Cos(p * Math.PI / 2);
				case Ease.OutSine: return (float)Math.Sin(p * Math.PI / 2);
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1);
				case Ease.InQuad: return p * p;
				case Ease.OutQuad: return -p * (p - 2);
				case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : -1 + (4 - 2 * p) * p;
				case Ease.InCubic: return p * p * p;
				case Ease.OutCubic: { float q = p - 1; return q * q * q + 1; }
				case Ease.InQuart: return p * p * p * p;
				case Ease.OutQuart: { float q = p - 1; return 1 - q * q * q * q; }
				case Ease.InQuint: return p * p * p * p * p;
				case Ease.OutQuint: { float q = p - 1; return q * q * q * q * q + 1; }
				case Ease.InExpo: return p == 0 ? 0 : (float)Math.Pow(2, 10 * (p - 1));
				case Ease.OutExpo: return p == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p);
				case Ease.InBack: return p * p * ((s + 1) * p - s);
				case Ease.OutBack: { float q = p - 1; return q * q * ((s + 1) * q + s) + 1; }
				case Ease.InOutBack:
					{
						float s2 = s * 1.525f;
						return p < 0.5f ? (2 * p) * (2 * p) * ((s2 + 1) * 2 * p - s2) / 2 : ((2 * p - 2) * (2 * p - 2) * ((s2 + 1) * (2 * p - 2) + s2) + 2) / 2;
					}
				case Ease.OutBounce:
					if (p < 1 / 2.75f) return 7.5625f * p * p;
					if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
					if (p < 2.5 / 2.75) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
					p -= 2.625f / 2.75f; return 7.5625f * p * p + 0.984375f;
				case Ease.InBounce: return 1 - Evaluate(Ease.OutBounce, 1 - p);
				// InOutCubic, InOutQuart, InOutQuint, InOutExpo, the Circ and Elastic eases and
				// InOutBounce all fall back here to OutQuad; DOTween has its own curve for each.
				default: return -p * (p - 2);
			}
		}
	}
}

namespace DG.Tweening.Core { public class TweenerCore<T1, T2, TPlugOptions> { } }
namespace DG.Tweening.Core.Enums { public enum NestedTweenFailureBehaviour { TryToPreserve } }
namespace DG.Tweening.Plugins { public class Vector3ArrayPlugin { } }
namespace DG.Tweening.Plugins.Options { public struct VectorOptions { } }
namespace DG.Tweening.Plugins.Core { public interface ITweenPlugin { } }
namespace DG.Tweening.Plugins.Core.PathCore { public class Path { } }
