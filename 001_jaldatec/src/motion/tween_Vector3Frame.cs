/*
 * Tweens a Vector3 property by a linear blend from start to end with the eased ratio; a ratio past
 * 1 overshoots the end.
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
		/// Mimics base class TWEEN.Vector3Frame class
		/// </summary>
		private class Vector3Frame : Frame<Vector3>
		{
			protected override void Lerp ()
			{
				Reflection<object>.Set(target, property, (_from + (_to - _from) * easing (Ratio)));
			}
		}
	}
}
