// Stand-in for the engine's Animation, written for this port: the legacy animation component.
namespace UnityEngine
{
	public partial class Animation : Behaviour
	{
	}
}
