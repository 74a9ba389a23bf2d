// Stands in for DOTween: transform tweens that reach their end values after their duration on the stand-in's clock.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public class Tweener
	{
		internal TweenCallback onComplete;
	}

	public static class TweenSettingsExtensions
	{
		public static Tweener OnComplete(this Tweener t, TweenCallback action)
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static Tweener Run(Transform target, float duration, Action<float> step)
		{
			float start = Time.time;
			var tweener = new Tweener();
			Host.Every(() =>
			{
				if (!target) return false;
				float k = duration > 0 ? Mathf.Clamp01((Time.time - start) / duration) : 1;
				step(k);
				if (k >= 1) tweener.onComplete?.Invoke();
				return k < 1;
			});
			return tweener;
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			var from = target.position;
			// Progress is linear in this stub; DOTween's default ease is OutQuad, so midway values
			// differ while the end values match.
			return Run(target, duration, k => target.position = new Vector3(Mathf.Lerp(from.x, endValue, k), target.position.y, target.position.z));
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			var from = target.position;
			return Run(target, duration, k => target.position = new Vector3(target.position.x, Mathf.Lerp(from.y, endValue, k), target.position.z));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			var from = target.localScale;
			return Run(target, duration, k => target.localScale = Vector3.Lerp(from, endValue, k));
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			var from = target.localScale;
			return Run(target, duration, k => target.localScale = new Vector3(target.localScale.x, Mathf.Lerp(from.y, endValue, k), target.localScale.z));
		}

		/// <summary>Swings around the start scale and settles back on it.</summary>
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			var from = target.localScale;
			// elasticity is ignored here; in DOTween it sets how far the swing overshoots
			// backward.
			return Run(target, duration, k => target.localScale = from + punch * (Mathf.Sin(k * Mathf.PI * (vibrato + 1)) * (1 - k)));
		}
	}
}
