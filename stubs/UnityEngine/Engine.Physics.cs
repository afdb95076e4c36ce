// The engine stand-in's fixed physics step, written for this port: bodies move, then the trigger
// pass sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to both objects of each pair of
// overlapping colliders of which one is a trigger and either has a Rigidbody or is a
// CharacterController.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

		static partial void StepPhysics()
		{
			foreach (GameObject __go in LiveGameObjects())
			{
				Rigidbody __body = __go.activeInHierarchy ? __go.GetComponent<Rigidbody>() : null;
				if (__body != null) __body.Step(Time.fixedDeltaTime);
			}
			List<Collider> __colliders = Physics.LiveColliders();
			HashSet<KeyValuePair<Collider, Collider>> __touching = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < __colliders.Count; i++)
			{
				for (int j = i + 1; j < __colliders.Count; j++)
				{
					Collider __a = __colliders[i], __b = __colliders[j];
					if (!(__a.isTrigger || __b.isTrigger) || !(Moves(__a) || Moves(__b))) continue;
					if (__a.gameObject == __b.gameObject || !__a.bounds.Intersects(__b.bounds)) continue;
					__touching.Add(new KeyValuePair<Collider, Collider>(__a, __b));
				}
			}
			foreach (KeyValuePair<Collider, Collider> __pair in __touching)
			{
				string __message = s_touching.Contains(__pair) ? "OnTriggerStay" : "OnTriggerEnter";
				Trigger(__pair, __message);
			}
			foreach (KeyValuePair<Collider, Collider> __pair in s_touching)
			{
				if (!__touching.Contains(__pair) && __pair.Key.isLive && __pair.Value.isLive) Trigger(__pair, "OnTriggerExit");
			}
			s_touching = __touching;
		}

		static bool Moves(Collider p_collider)
		{
			return p_collider is CharacterController || p_collider.attachedRigidbody != null;
		}

		static void Trigger(KeyValuePair<Collider, Collider> p_pair, string p_message)
		{
			if (p_pair.Key.isLive && p_pair.Value.isLive) SendMessage(p_pair.Key.gameObject, p_message, p_pair.Value);
			if (p_pair.Key.isLive && p_pair.Value.isLive) SendMessage(p_pair.Value.gameObject, p_message, p_pair.Key);
		}
	}
}
