// Stand-in for the engine's AndroidJavaClass, written for this port: a Java class by name, whose
// static calls AndroidJavaObject records (there is no Java VM here).
namespace UnityEngine
{
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string p_className) : base(p_className)
		{
		}
	}
}
