/*
 * Tweens a Rect property by easing each of its four edges separately from the start rect toward
 * the end rect.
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
		/// Mimics base class TWEEN.RectFrame class
		/// </summary>
		private class RectFrame : Frame<Rect>
		{
			protected override void Lerp ()
			{
				Rect __rect = _from;
				float __ratio = easing (Ratio);
				// Each edge moves from its own start value: xMin going from 0 to 10 at eased ratio
				// 0.5 gives 5, and xMax stays unchanged.
				__rect.xMin += (_to.xMin - __rect.xMin)*__ratio;
				__rect.xMax += (_to.xMax - __rect.xMax)*__ratio;
				__rect.yMin += (_to.yMin - __rect.yMin)*__ratio;
				__rect.yMax += (_to.yMax - __rect.yMax)*__ratio;
				Reflection<object>.Set(target, property, __rect);
			}
		}
	}
}
