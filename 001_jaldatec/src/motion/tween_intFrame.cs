/*
 * Tweens an int property in float arithmetic and truncates each step: going from 0 to 10 at eased
 * ratio 0.25 writes 2.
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
		/// Mimics base class TWEEN.intFrame class
		/// </summary>
		private class intFrame : Frame<int>
		{
			protected override void Lerp ()
			{
				Reflection<object>.Set(target, property, (int)(_from + (_to - _from) * easing (Ratio)));
			}
		}
	}
}
