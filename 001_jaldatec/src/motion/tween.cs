/*
 * Generic tween frame that reads a property's start value by reflection when it starts, lets
 * subclasses interpolate toward _to on each update, writes _to on completion and then drops itself
 * from the shared tween cache; a destroyed component target kills the target's tweens instead.
 */
using UnityEngine;
using System.Collections.Generic;

namespace jaldatec.motion
{
	using system;
	
	//------------------------------------
	// PUBLIC
	//------------------------------------
	public partial class tween
	{
		/// <summary>
		/// Mimics base class TWEEN.Frame class
		/// </summary>
		public class Frame<T>: Frame
		{
			protected internal T _from, _to;

			/// <summary>
			/// Only component targets can count as destroyed; a missing component reference makes
			/// start and update kill the target's tweens and completion skip its final write.
			/// </summary>
			protected bool	_isDestroyed {get {return (_isComponent) ? _componentRef == null : false;}}
			
			protected override void OnStart()
			{
				if (_isDestroyed)
				{
					tween.Kill (target);
					return;
				}
				
				_from = Reflection<object>.Get<T> (target, property);
				tween.KillDuplicate (this);
			}
			
			protected virtual void Lerp()
			{
			}
			
			protected override void OnUpdate()
			{
				base.OnUpdate ();
				
				if (!_isDestroyed)
				{
					Lerp ();
				}
				else
				{
					tween.Kill (target);
				}
			}
			
			protected override void OnComplete()
			{
				if (_isDestroyed) return;
				
				Reflection<object>.Set(target, property, _to);
				if (tween.m_cache.ContainsKey(target))	tween.m_cache[target].Remove (this);
			}
		}
	}
}
