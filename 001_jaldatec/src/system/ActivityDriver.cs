using UnityEngine;

namespace jaldatec.system
{
	/// <summary>
	/// The hidden script whose frames drive Activity: Update runs the activities and updateables,
	/// LateUpdate the late ones.
	/// </summary>
	internal class ActivityDriver : MonoBehaviour
	{
		void Update()
		{
			Activity.UpdateAll(Time.deltaTime);
		}

		void LateUpdate()
		{
			Activity.LateUpdateAll();
		}
	}
}
