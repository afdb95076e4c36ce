/*
 * Tweens a Color property by blending every channel, alpha included, linearly from start to end
 * with the eased ratio.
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
		/// Mimics base class TWEEN.ColorFrame class
		/// </summary>
		private class ColorFrame : Frame<Color>
		{
			protected override void Lerp()
			{
				Reflection<object>.Set(target, property, (_from + (_to - _from) * easing (Ratio)));
			}
		}
	}
}
