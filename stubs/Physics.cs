/*
 * Stand-in for Unity's physics types. Placeholder: the types compile; the simulation comes later.
 */
namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public sealed class PhysicMaterial { public float dynamicFriction = 0.6f; }

	public class Collider : Component
	{
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public sealed class Rigidbody : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic;
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { }
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider != null ? collider.GetComponent<Rigidbody>() : null; } }
	}

	public struct ContactPoint { public Vector3 point; }

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Vector3 impactForceSum;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			return false;
		}
		internal static void Step() { }
	}
}
