/*
 * Stand-in for Unity's physics: Physics.gravity, Rigidbody and the colliders. A Rigidbody that is not
 * kinematic takes gravity into its velocity and its velocity into its position on each fixed step
 * (Engine calls its FixedUpdate). Contacts are not computed here: the host delivers them
 * (Engine.TriggerEnter / TriggerExit).
 */
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		void FixedUpdate()
		{
			if (isKinematic) return;
			velocity += Physics.gravity * Time.fixedDeltaTime;
			transform.position += velocity * Time.fixedDeltaTime;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }
}
