// Stand-in for the engine's YieldInstruction, written for this port: what a coroutine can yield to
// wait on. KeepWaiting tells the frame loop whether the coroutine stays suspended.
namespace UnityEngine
{
	public partial class YieldInstruction
	{
		internal virtual bool KeepWaiting()
		{
			return false;
		}
	}
}
