// The engine stand-in's animation step, written for this port: the legacy animations of active
// objects advance by the frame's time.
namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void StepAnimation()
		{
			foreach (GameObject __go in LiveGameObjects())
			{
				if (!__go.activeInHierarchy) continue;
				foreach (Animation __animation in __go.GetComponents<Animation>()) if (__animation.enabled) __animation.Step(Time.deltaTime);
			}
		}
	}
}
