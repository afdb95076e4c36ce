namespace jaldatec.system
{
	/// <summary>
	/// IUpdateable interface defines methods that objects should implement when they require periodic execution.
	/// </summary>
	public interface IUpdateable
	{
		//------------------------------------
		// METHODS
		//------------------------------------
		/// <summary>
		/// Raises an update event during available cpu cycles.
		/// </summary>
		void OnUpdate ();
	}
}
