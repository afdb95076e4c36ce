using System;
using System.Collections.Generic;
using UnityEngine;

namespace jaldatec.motion
{
	using system;

	//------------------------------------
	// PUBLIC
	//------------------------------------
	public partial class tween
	{
		/// <summary>
		/// Maps the progress of a tween, 0 to 1, to the share of the way from start to end value.
		/// </summary>
		public delegate float Easing(float p_ratio);

		/// <summary>
		/// The running tweens, by target.
		/// </summary>
		static Dictionary<object, List<Frame>> m_cache = new Dictionary<object, List<Frame>>();

		/// <summary>
		/// Tweens the member p_property of p_target to p_to over p_duration seconds.
		/// </summary>
		/// <example>
		/// tween.Add (this, "alpha", 1f, 0.5f, Cubic.Out);
		/// </example>
		public static Frame Add<T>(object p_target, string p_property, T p_to, float p_duration, Easing p_easing)
		{
			return Add<T>(p_target, p_property, p_to, 0f, p_duration, p_easing);
		}

		/// <summary>
		/// Tweens the member after p_delay seconds; the start value is read when the delay is over.
		/// The frame class is chosen by the type of the value; a float value on an int member is
		/// written back as int.
		/// </summary>
		public static Frame Add<T>(object p_target, string p_property, T p_to, float p_delay, float p_duration, Easing p_easing)
		{
			Frame<T> __frame;
			Type __type = typeof(T);
			if (__type == typeof(float)) __frame = (Frame<T>)(object)new floatFrame { m_isInt = Reflection<object>.Get<object>(p_target, p_property) is int };
			else if (__type == typeof(int)) __frame = (Frame<T>)(object)new intFrame();
			else if (__type == typeof(Vector2)) __frame = (Frame<T>)(object)new Vector2Frame();
			else if (__type == typeof(Vector3)) __frame = (Frame<T>)(object)new Vector3Frame();
			else if (__type == typeof(Vector4)) __frame = (Frame<T>)(object)new Vector4Frame();
			else if (__type == typeof(Color)) __frame = (Frame<T>)(object)new ColorFrame();
			else if (__type == typeof(Rect)) __frame = (Frame<T>)(object)new RectFrame();
			else if (__type == typeof(Quaternion)) __frame = (Frame<T>)(object)new QuaternionFrame();
			else if (__type == typeof(Transform)) __frame = (Frame<T>)(object)new TransformFrame();
			else throw new ArgumentException("tween: no frame for " + __type.Name);

			__frame.target = p_target;
			__frame.property = p_property;
			__frame.Duration = p_duration;
			__frame.easing = p_easing;
			__frame._to = p_to;
			__frame._componentRef = p_target as UnityEngine.Object;
			__frame._isComponent = !ReferenceEquals(__frame._componentRef, null);

			if (!m_cache.ContainsKey(p_target)) m_cache[p_target] = new List<Frame>();
			m_cache[p_target].Add(__frame);

			if (p_delay <= 0f) __frame.Start();
			else Activity.Run(delegate(Activity a)
			{
				// A frame killed during its delay is no longer in the cache and never starts.
				if (!m_cache.ContainsKey(p_target) || !m_cache[p_target].Contains(__frame)) return false;
				if (a.Elapsed < p_delay) return true;
				__frame.Start();
				return false;
			});
			return __frame;
		}

		/// <summary>
		/// Stops every tween of the target, where it is.
		/// </summary>
		public static void Kill(object p_target)
		{
			List<Frame> __frames;
			if (!m_cache.TryGetValue(p_target, out __frames)) return;
			m_cache.Remove(p_target);
			foreach (Frame __frame in __frames) __frame.Stop();
		}

		/// <summary>
		/// Stops the tweens of one member of the target.
		/// </summary>
		public static void Kill(object p_target, string p_property)
		{
			List<Frame> __frames;
			if (!m_cache.TryGetValue(p_target, out __frames)) return;
			foreach (Frame __frame in __frames.ToArray())
			{
				if (__frame.property != p_property) continue;
				__frames.Remove(__frame);
				__frame.Stop();
			}
		}

		/// <summary>
		/// Stops the other tweens of the frame's target and member, so the newest one wins.
		/// </summary>
		static void KillDuplicate(Frame p_frame)
		{
			List<Frame> __frames;
			if (!m_cache.TryGetValue(p_frame.target, out __frames)) return;
			foreach (Frame __frame in __frames.ToArray())
			{
				if (__frame == p_frame || __frame.property != p_frame.property) continue;
				__frames.Remove(__frame);
				__frame.Stop();
			}
		}

		/// <summary>
		/// Base of the frames: a one-step Timer of the tween's duration, whose Ratio is the progress.
		/// </summary>
		public class Frame : Timer
		{
			public object target;
			public string property;
			public Easing easing;

			protected internal bool _isComponent;
			protected internal UnityEngine.Object _componentRef;
			protected internal bool m_isInt;
			protected Vector3 m_position, m_scale;
			protected Quaternion m_rotation;

			public Frame() : base(0f, 0)
			{
			}
		}
	}
}
