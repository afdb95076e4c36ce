/*
 * Tweens a Quaternion property along the spherical path from start to end; Unity's Slerp clamps
 * the eased ratio to the 0 to 1 range.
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
		/// Mimics base class TWEEN.QuaternionFrame class
		/// </summary>
		private class QuaternionFrame : Frame<Quaternion>
		{
			protected override void Lerp()
			{
				Reflection<object>.Set(target, property, Quaternion.Slerp (_from, _to, easing (Ratio)));
			}
		}
	}
}
