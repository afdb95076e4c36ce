/*
 * Contract for objects that receive an OnFrameUpdate call.
 */
namespace jaldatec.system
{
	public interface IFrameUpdateable
	{
		//------------------------------------
		// METHODS
		//------------------------------------
		void OnFrameUpdate ();
	}
}
