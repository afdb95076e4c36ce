// Stand-in for the engine's Rigidbody, written for this port: each fixed step a body that is not
// kinematic falls under gravity (if it uses it) and moves by its velocity; forces change the velocity.
namespace UnityEngine
{
	public partial class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;

		public void AddForce(Vector3 p_force, ForceMode p_mode = ForceMode.Force)
		{
			switch (p_mode)
			{
				case ForceMode.Force: velocity += p_force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += p_force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += p_force / mass; break;
				case ForceMode.VelocityChange: velocity += p_force; break;
			}
		}

		internal void Step(float p_deltaTime)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * p_deltaTime;
			transform.position += velocity * p_deltaTime;
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}
}
