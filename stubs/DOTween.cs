// Replacement for DOTween: tweens and sequences interpolated on game time, advanced by the engine's loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// All tweens run linearly here, while DOTween's default ease is OutQuad.
	/// </summary>
	public enum Ease { Linear }

	public enum RotateMode { Fast, LocalAxisAdd }

	public class Tween
	{
		internal object id;
		internal float delay, elapsed;
		internal bool paused;
		internal Action onComplete, onKill;
		internal virtual float Duration => 0;
		internal virtual void Apply (float time) { }

		// Goes to a time since the tween was started; true once it is complete.
		internal bool Goto (float time)
		{
			if (time >= delay)
				Apply (time - delay);
			return time >= delay + Duration;
		}
	}

	public class Tweener : Tween
	{
		internal float duration;
		internal Func<Action<float>> begin;
		Action<float> apply;
		internal override float Duration => duration;

		// The start value is taken when the tween starts playing.
		internal override void Apply (float time)
		{
			apply ??= begin ();
			apply (duration > 0 ? Math.Min (time / duration, 1) : 1);
		}
	}

	public class Sequence : Tween
	{
		List<(float at, Tween tween)> items = new List<(float, Tween)> ();
		float length;
		internal override float Duration => length;

		internal override void Apply (float time)
		{
			foreach (var item in items)
				if (time >= item.at)
					item.tween.Goto (time - item.at);
		}

		public Sequence Append (Tween t) => Insert (length, t);

		public Sequence Insert (float at, Tween t)
		{
			DOTween.tweens.Remove (t);
			items.Add ((at, t));
			length = Math.Max (length, at + t.delay + t.Duration);
			return this;
		}
	}

	public static class DOTween
	{
		internal static List<Tween> tweens = new List<Tween> ();
		internal static bool Playing => tweens.Exists (t => !t.paused);

		public static void Init () { }
		public static Sequence Sequence () => Add (new Sequence ());
		public static Tweener To (Func<float> getter, Action<float> setter, float endValue, float duration) => Make (() => {
			float start = getter ();
			return k => setter (start + (endValue - start) * k);
		}, duration);

		internal static Tweener Make (Func<Action<float>> begin, float duration) => Add (new Tweener { begin = begin, duration = duration });

		static T Add<T> (T t) where T : Tween
		{
			tweens.Add (t);
			return t;
		}

		public static void Kill (object id, bool complete = false) => tweens.FindAll (t => Equals (t.id, id)).ForEach (t => End (t, complete));
		public static void KillAll (bool complete = false) => Array.ForEach (tweens.ToArray (), t => End (t, complete));
		public static void Pause (object id) => tweens.FindAll (t => Equals (t.id, id)).ForEach (t => t.paused = true);

		// Completing fires OnComplete, then OnKill; killing fires only OnKill.
		static void End (Tween t, bool complete)
		{
			if (!tweens.Remove (t))
				return;
			if (complete) {
				t.Goto (float.MaxValue);
				Engine.Run (t.onComplete ?? delegate { });
			}
			Engine.Run (t.onKill ?? delegate { });
		}

		internal static void Step (float dt)
		{
			foreach (Tween t in tweens.ToArray ())
				if (!t.paused && tweens.Contains (t) && t.Goto (t.elapsed += dt))
					End (t, true);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetId<T> (this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetDelay<T> (this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnComplete<T> (this T t, Action action) where T : Tween { t.onComplete = action; return t; }
		public static T OnKill<T> (this T t, Action action) where T : Tween { t.onKill = action; return t; }
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// snapping is ignored here, while DOTween rounds to whole values when it is true.
		/// </summary>
		public static Tweener DOMove (this Transform t, Vector3 endValue, float duration, bool snapping = false) => DOTween.Make (() => {
			Vector3 start = t.position;
			return k => t.position = start + (endValue - start) * k;
		}, duration);

		public static Tweener DOScale (this Transform t, Vector3 endValue, float duration) => DOTween.Make (() => {
			Vector3 start = t.localScale;
			return k => t.localScale = start + (endValue - start) * k;
		}, duration);

		// LocalAxisAdd turns by the angles on the local axes; otherwise the local angles go the short way to the end.
		public static Tweener DORotate (this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => mode != RotateMode.LocalAxisAdd
			? t.DOLocalRotate (endValue, duration) : DOTween.Make (() => {
				Quaternion start = t.localRotation;
				return k => t.localRotation = start * Quaternion.Euler (endValue * k);
			}, duration);

		/// <summary>
		/// DORotate in Fast mode also lands here, so it turns local angles, while DOTween's
		/// DORotate tweens the world rotation.
		/// </summary>
		public static Tweener DOLocalRotate (this Transform t, Vector3 endValue, float duration) => DOTween.Make (() => {
			Vector3 start = t.localEulerAngles;
			Vector3 turn = new Vector3 (Mathf.DeltaAngle (start.x, endValue.x), Mathf.DeltaAngle (start.y, endValue.y), Mathf.DeltaAngle (start.z, endValue.z));
			return k => t.localEulerAngles = start + turn * k;
		}, duration);

		public static Tweener DOColor (this tk2dSprite sprite, Color endValue, float duration) => DOTween.Make (() => {
			Color start = sprite.color;
			return k => sprite.color = Color.Lerp (start, endValue, k);
		}, duration);
	}
}
