// Stand-in for the engine's AsyncOperation, written for this port: done when the frame loop has
// carried out the asynchronous request (a level load).
namespace UnityEngine
{
	public partial class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;

		internal override bool KeepWaiting()
		{
			return !m_isDone;
		}
	}
}
