// Stand-in for the DOTween plugin: float and scale tweens with the eases the game names, loops,
// delays and unscaled updates, advanced once a frame by the engine stand-in's loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, OutBack, OutElastic, OutBounce }

	public class Tween
	{
		internal float duration;
		internal float delay;
		internal float elapsed;
		internal int loops = 1;
		internal Ease ease = Ease.OutQuad;
		internal bool independentUpdate;
		internal bool active = true;
		bool begun;
		readonly Action begin;
		readonly Action<float> apply;

		internal Tween(float duration, Action begin, Action<float> apply)
		{
			this.duration = duration;
			this.begin = begin;
			this.apply = apply;
		}

		public void Kill(bool complete = false)
		{
			if (active && complete) Apply(1);
			active = false;
		}

		// A tween plays from its start, delay included, until it completes or is killed.
		public bool IsPlaying() { return active; }

		void Apply(float t)
		{
			if (!begun) { begun = true; begin(); }
			apply(DOVirtual.EasedValue(0, 1, t, ease));
		}

		internal void Tick(float dt)
		{
			if (!active) return;
			elapsed += dt;
			float t = elapsed - delay;
			if (t < 0) return;
			if (duration <= 0 || (loops >= 0 && t >= duration * loops))
			{
				Apply(1);
				active = false;
				return;
			}
			Apply(t % duration / duration);
		}
	}

	public class Tweener : Tween
	{
		internal Tweener(float duration, Action begin, Action<float> apply) : base(duration, begin, apply) { }
	}

	public static class DOTween
	{
		static List<Tween> tweens = new List<Tween>();

		internal static Tweener Add(Tweener t) { tweens.Add(t); return t; }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float start = 0;
			return Add(new Tweener(duration, () => start = getter(), t => setter(start + (endValue - start) * t)));
		}

		/// <summary>
		/// The destroy argument is ignored here; in DOTween, true also destroys DOTween's own
		/// object and resets its settings.
		/// </summary>
		public static int Clear(bool destroy = false)
		{
			int count = tweens.Count;
			foreach (Tween t in tweens) t.active = false;
			tweens = new List<Tween>();
			return count;
		}

		// Called by the engine stand-in once a frame.
		public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
		{
			// Every live tween is advanced here; in DOTween, ManualUpdate advances only the tweens
			// whose update type is Manual.
			foreach (Tween t in tweens.ToArray())
				t.Tick(t.independentUpdate ? unscaledDeltaTime : deltaTime);
			tweens.RemoveAll(t => !t.active);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		// -1 loops for ever; each loop restarts from the start value.
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(Vector3.one * endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return DOTween.Add(new Tweener(duration, () => start = target.localScale, t =>
			{
				if (target != null) target.localScale = Vector3.LerpUnclamped(start, endValue, t);
			}));
		}
	}

	public static class DOVirtual
	{
		public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
		{
			return from + (to - from) * Evaluate(easeType, Mathf.Clamp01(lifetimePercentage));
		}

		static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1 - Mathf.Pow(1 - t, 3);
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
				case Ease.OutBack:
					const float s = 1.70158f;
					return 1 + (s + 1) * Mathf.Pow(t - 1, 3) + s * Mathf.Pow(t - 1, 2);
				case Ease.OutElastic:
					if (t <= 0 || t >= 1) return t;
					return Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
				case Ease.OutBounce:
					const float n = 7.5625f, d = 2.75f;
					if (t < 1 / d) return n * t * t;
					if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
					if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
					t -= 2.625f / d; return n * t * t + 0.984375f;
				default: return 1 - (1 - t) * (1 - t);
			}
		}
	}
}
