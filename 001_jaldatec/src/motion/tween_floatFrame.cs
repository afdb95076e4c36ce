/*
 * Tweens a float property, or an int one when m_isInt is set. It reads and writes the property by
 * reflection with the matching type, while the interpolation itself is done in float.
 */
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
		/// Mimics base class TWEEN.floatFrame class
		/// </summary>
		private class floatFrame : Frame<float>
		{
			protected override void OnStart()
			{
				if (_isDestroyed)
				{
					tween.Kill (target);
					return;
				}

				_from = (m_isInt) ? Reflection<object>.Get<int> (target, property) : Reflection<object>.Get<float> (target, property);
				tween.KillDuplicate (this);
			}

			protected override void Lerp()
			{
				// In int mode the blend is truncated toward zero: going from 0 to 3 at eased ratio
				// 0.5 gives 1.5, which is written as 1.
				float __value = (_from + (_to - _from) * easing (Ratio));
				if (m_isInt) Reflection<object>.Set(target, property, (int)__value);
				else		Reflection<object>.Set(target, property, __value);
			}

			protected override void OnComplete()
			{
				if (_isDestroyed) return;
				
				if (m_isInt) 
				{
					// The end value is truncated as well, so 2.7 is written as 2.
					int __value = (int)_to;
					Reflection<object>.Set(target, property, __value);
				}
				else
				{
					Reflection<object>.Set(target, property, _to);
				}

				if (tween.m_cache.ContainsKey(target))	tween.m_cache[target].Remove (this);
			}
		}
	}
}
