/*
 * Forwards trigger enter, stay and exit events to assignable callbacks, but only for colliders
 * whose layer is in the Target mask.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class TriggerComponent : MonoBehaviour 
{
	// Members
	public LayerMask Target;
	public Action<Collider> OnEnter;
	public Action<Collider> OnStay;
	public Action<Collider> OnExit;

	// Functions
	public void OnTriggerEnter(Collider p_collider)
	{
		// A layer number becomes its mask bit, for example layer 8 gives 256, which is then tested
		// against the mask's set bits.
		var layerBit = 1 << p_collider.gameObject.layer;
		if ((layerBit & Target.value) != 0
		    && OnEnter != null)
		{
			OnEnter(p_collider);
		}
	}
	
	public void OnTriggerStay(Collider p_collider)
	{
		var layerBit = 1 << p_collider.gameObject.layer;
		if ((layerBit & Target.value) != 0
		    && OnStay != null)
		{
			OnStay(p_collider);
		}
	}
	
	public void OnTriggerExit(Collider p_collider)
	{
		var layerBit = 1 << p_collider.gameObject.layer;
		if ((layerBit & Target.value) != 0
		    && OnExit != null)
		{
			OnExit(p_collider);
		}
	}
}
