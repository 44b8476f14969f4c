// Stand-in for DOTween: tweens and delayed calls, advanced frame by frame by a DontDestroyOnLoad updater object.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public enum Ease { Linear, OutSine, OutQuart, InQuint, OutQuint }

	public class Tween
	{
		readonly Object _target;
		readonly float _duration;
		readonly Action _read;
		readonly Action<float> _apply;
		float _delay, _elapsed;
		bool _started, _killed;
		Ease _ease;
		Action _onStart, _onComplete;

		// Start values are read when the tween starts, after its delay.
		internal Tween(Object target, float duration, Action read, Action<float> apply)
		{
			_target = target;
			_duration = duration;
			_read = read;
			_apply = apply;
			DOTweenUpdater.Add(this);
		}

		public Tween SetEase(Ease ease) { _ease = ease; return this; }

		public Tween SetDelay(float delay) { _delay = delay; return this; }

		public Tween OnStart(Action action) { _onStart = action; return this; }

		public Tween OnComplete(Action action) { _onComplete = action; return this; }

		public void Kill() { _killed = true; }

		// True once the tween is over, killed, or its target is destroyed.
		internal bool Step(float deltaTime)
		{
			if (_killed || ((object)_target != null && _target == null))
				return true;
			_elapsed += deltaTime;
			if (_elapsed < _delay)
				return false;
			if (!_started)
			{
				_started = true;
				_read?.Invoke();
				_onStart?.Invoke();
			}
			float t = _duration > 0f ? Mathf.Clamp01((_elapsed - _delay) / _duration) : 1f;
			_apply?.Invoke(Eval(t));
			if (t < 1f)
				return false;
			_onComplete?.Invoke();
			return true;
		}

		float Eval(float t)
		{
			switch (_ease)
			{
				case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
				case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
				case Ease.InQuint: return (float)Math.Pow(t, 5);
				case Ease.OutQuint: return 1f - (float)Math.Pow(1f - t, 5);
				default: return t;
			}
		}
	}

	public class DOTweenUpdater : MonoBehaviour
	{
		static DOTweenUpdater _instance;
		readonly List<Tween> _tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<DOTweenUpdater>();
			}
			_instance._tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tween tween in _tweens.ToArray())
				if (tween.Step(Time.deltaTime))
					_tweens.Remove(tween);
		}
	}

	public static class DOTween
	{
		public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			float from = 0f;
			return new Tween(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, Action callback) { return new Tween(null, delay, null, null).OnComplete(callback); }
	}

	public static class ShortcutExtensions
	{
		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			float from = 0f;
			return new Tween(target, duration, () => from = target.localPosition.y,
				t => target.localPosition = new Vector3(target.localPosition.x, from + (endValue - from) * t, target.localPosition.z));
		}

		public static Tween DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 from = new Vector3();
			return new Tween(target, duration, () => from = target.localScale, t => target.localScale = Vector3.Lerp(from, new Vector3(endValue, endValue, endValue), t));
		}

		public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
		{
			Vector3 from = new Vector3();
			return new Tween(target, duration, () => from = target.position, t =>
			{
				Vector3 p = Vector3.Lerp(from, endValue, t);
				p.y += jumpPower * Mathf.Abs(Mathf.Sin(t * Mathf.PI * numJumps));
				target.position = p;
			});
		}
	}
}
