/*
 * Base for controllers; its empty virtual OnLoad is a hook that subclasses can override.
 */
using UnityEngine;

public class BaseController : OmniverseEntity {
	
	public virtual void OnLoad() {

	}
}
