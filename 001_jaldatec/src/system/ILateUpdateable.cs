/*
 * Contract for objects that receive an OnLateUpdate call.
 */
namespace jaldatec.system
{
	public interface ILateUpdateable
	{
		//------------------------------------
		// METHODS
		//------------------------------------
		void OnLateUpdate ();
	}
}
