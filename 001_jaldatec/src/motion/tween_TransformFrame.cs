/*
 * Tweens a Transform's world position, local scale and rotation toward those of another Transform
 * held in _to. The start values are captured once when the tween starts. Each update blends from
 * them with the eased ratio, and completion snaps the target to _to's values.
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
		/// Mimics base class TWEEN.TransformFrame class
		/// </summary>
		private class TransformFrame : Frame<Transform>
		{
			protected override void OnStart()
			{
				if (!_isDestroyed)
				{
					_from = (Transform)target;
					// These are copies because _from is the live target itself, which changes
					// while the tween runs.
					m_position = _from.position;
					m_scale = _from.localScale;
					m_rotation = _from.rotation;
				}
				else	tween.Kill (target);
			}
			
			protected override void Lerp()
			{
				if (_isDestroyed)
				{
					tween.Kill (this);
					return;
				}
				
				float __ratio = easing (Ratio);
				Transform __transform = target as Transform;
				
				__transform.position = m_position + (_to.position - m_position) * __ratio;
				__transform.localScale = m_scale + (_to.localScale - m_scale) * __ratio;
				
				// Rotation blends the four components linearly from the captured start rather than
				// using Slerp.
				Quaternion __q = m_rotation;
				__q.x += (_to.rotation.x-__q.x)*__ratio;         
				__q.y += (_to.rotation.y - __q.y) * __ratio;
				__q.z += (_to.rotation.z-__q.z)*__ratio;         
				__q.w += (_to.rotation.w-__q.w) * __ratio;
				__transform.rotation = __q;
			}
			
			protected override void OnComplete()
			{
				if (_isDestroyed) return;
				if (tween.m_cache.ContainsKey(target))	tween.m_cache[target].Remove (this);
				
				Transform __transform = target as Transform;
				
				// _to's current values are read here and on each update, so the end pose follows
				// that Transform if it moves.
				__transform.position = _to.position;
				__transform.localScale = _to.localScale;
				__transform.rotation = _to.rotation;
			}
		}
	}
}
