/*
 * Stand-in for Unity's physics: gravity, rigid bodies integrated each fixed step (linear and
 * angular, inertia of the body's box collider), box colliders turned with their transforms,
 * raycasts against them, and trigger and collision messages from box overlaps. The one contact
 * response: a body overlapping a solid collider without a rigidbody (ground, walls) is pushed out
 * along the axis of least overlap and loses the part of its velocity that goes into it. Bodies
 * pass through one another; no bounce, no friction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration }

	public sealed class PhysicMaterial { public float dynamicFriction = 0.6f; }

	public class Collider : Component
	{
		public bool isTrigger;
		public PhysicMaterial material = new PhysicMaterial();

		public Collider() { Physics._added++; }

		/// <summary>The Rigidbody on this object or the nearest ancestor, or null.</summary>
		internal Rigidbody Body()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Rigidbody b = t.gameObject.GetComponent<Rigidbody>();
				if (b != null) return b;
			}
			return null;
		}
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
		Vector3 _accel, _angularAccel;

		public Rigidbody() { Physics._added++; }

		internal Vector3 WorldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			bool perMass = mode == ForceMode.Force;
			Vector3 linear = perMass ? force / mass : force;
			// Torque about the centre of mass, through the box inertia (per unit mass when not perMass).
			Quaternion r = transform.rotation;
			Vector3 local = Quaternion.Inverse(r) * Vector3.Cross(position - WorldCenterOfMass, force);
			Vector3 inertia = UnitInertia() * (perMass ? mass : 1f);
			_accel += linear;
			_angularAccel += r * new Vector3(local.x / inertia.x, local.y / inertia.y, local.z / inertia.z);
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - WorldCenterOfMass);
		}

		/// <summary>Diagonal inertia per unit mass, in local axes, of the body's box (a unit box without one).</summary>
		Vector3 UnitInertia()
		{
			BoxCollider box = GetComponent<BoxCollider>();
			Vector3 s = box != null ? Vector3.Scale(box.size, transform.lossyScale) : Vector3.one;
			float x = s.x * s.x, y = s.y * s.y, z = s.z * s.z;
			return new Vector3(Math.Max(y + z, 1e-4f), Math.Max(x + z, 1e-4f), Math.Max(x + y, 1e-4f)) / 12f;
		}

		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				Transform t = transform;
				Vector3 com = WorldCenterOfMass;
				velocity = (velocity + (Physics.gravity + _accel) * dt) / (1f + drag * dt);
				angularVelocity = (angularVelocity + _angularAccel * dt) / (1f + angularDrag * dt);
				// The centre of mass travels with the velocity; the body turns about it.
				com += velocity * dt;
				float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (turn > 0f) t.rotation = (Quaternion.AngleAxis(turn, angularVelocity) * t.rotation).Normalized();
				t.position += com - WorldCenterOfMass;
			}
			_accel = _angularAccel = Vector3.zero;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider != null ? collider.Body() : null; } }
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
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>A box collider in world space: centre, unit axes, half extents along them.</summary>
		struct Box
		{
			public Vector3 c, ax, ay, az, h;
			public Vector3 Axis(int i) { return i == 0 ? ax : i == 1 ? ay : az; }
			public float Half(int i) { return i == 0 ? h.x : i == 1 ? h.y : h.z; }

			public Box(BoxCollider b)
			{
				Transform t = b.transform;
				Quaternion r = t.rotation;
				Vector3 s = Vector3.Scale(b.size, t.lossyScale);
				c = t.TransformPoint(b.center);
				ax = r * Vector3.right;
				ay = r * Vector3.up;
				az = r * Vector3.forward;
				h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
			}

			/// <summary>The point of this box nearest to p.</summary>
			public Vector3 Clamp(Vector3 p)
			{
				Vector3 d = p - c, q = c;
				for (int i = 0; i < 3; i++) q += Axis(i) * Mathf.Clamp(Vector3.Dot(d, Axis(i)), -Half(i), Half(i));
				return q;
			}

			public float Radius(Vector3 l) { return h.x * Math.Abs(Vector3.Dot(ax, l)) + h.y * Math.Abs(Vector3.Dot(ay, l)) + h.z * Math.Abs(Vector3.Dot(az, l)); }
		}

		/// <summary>A pair of colliders compared by reference, for the overlaps of the last step.</summary>
		struct Pair : IEquatable<Pair>
		{
			public Collider a, b;
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b); }
		}

		struct Message { public Collider to; public string name; public object arg; }

		static readonly List<BoxCollider> _colliders = new List<BoxCollider>();
		static readonly List<Rigidbody> _bodies = new List<Rigidbody>();
		internal static int _added;
		static int _collected = -1;
		static HashSet<Pair> _overlaps = new HashSet<Pair>(), _nextOverlaps = new HashSet<Pair>();

		/// <summary>Lists the colliders and bodies, active or not: each step, and when one has been added since.</summary>
		static void Collect(bool force)
		{
			if (!force && _collected == _added) return;
			_collected = _added;
			_colliders.Clear();
			_bodies.Clear();
			foreach (GameObject go in Engine.Objects())
				foreach (Component c in go._components)
				{
					if (c._destroyed) continue;
					if (c is BoxCollider) _colliders.Add((BoxCollider)c);
					else if (c is Rigidbody) _bodies.Add((Rigidbody)c);
				}
		}

		static bool Live(Component c) { return !c._destroyed && c.gameObject.activeInHierarchy; }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			Collect(false);
			float best = maxDistance;
			foreach (BoxCollider col in _colliders)
			{
				if ((layerMask & (1 << col.gameObject.layer)) == 0 || !Live(col)) continue;
				Box box = new Box(col);
				// Slab test along the box's axes; a ray starting inside the box does not hit it.
				Vector3 o = origin - box.c;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int face = -1;
				float faceSign = 0f;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float p = Vector3.Dot(o, box.Axis(i)), d = Vector3.Dot(dir, box.Axis(i)), h = box.Half(i);
					if (Math.Abs(d) < 1e-8f)
					{
						if (Math.Abs(p) > h) far = float.NegativeInfinity;
						continue;
					}
					float t1 = (-h - p) / d, t2 = (h - p) / d;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; face = i; faceSign = d > 0 ? -1f : 1f; }
					if (t2 < far) far = t2;
				}
				if (near > far || near < 0f || face < 0 || near > best) continue;
				best = near;
				hitInfo.point = origin + dir * near;
				hitInfo.normal = box.Axis(face) * faceSign;
				hitInfo.distance = near;
				hitInfo.collider = col;
			}
			return hitInfo.collider != null;
		}

		/// <summary>One fixed step: integrates the bodies, then sends the trigger and collision messages of the overlaps.</summary>
		internal static void Step()
		{
			Collect(true);
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody b in _bodies)
				if (Live(b)) b.Integrate(dt);

			int n = _colliders.Count;
			Box[] boxes = new Box[n];
			Rigidbody[] owners = new Rigidbody[n];
			for (int i = 0; i < n; i++)
				if (Live(_colliders[i]))
				{
					boxes[i] = new Box(_colliders[i]);
					owners[i] = _colliders[i].Body();
				}
			// Messages go out after the pass, so the scripts' reactions do not disturb it.
			List<Message> messages = new List<Message>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Rigidbody bi = owners[i], bj = owners[j];
					BoxCollider a = _colliders[i], b = _colliders[j];
					// Colliders of one body, or two without one (ground, walls, triggers), send nothing to each other.
					if (ReferenceEquals(bi, bj) || !Live(a) || !Live(b)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// Collisions need a moving body; two kinematic bodies or a kinematic one on static ground stay silent.
					if (!trigger && (bi == null || bi.isKinematic) && (bj == null || bj.isKinematic)) continue;
					if (!Overlap(boxes[i], boxes[j])) continue;
					Pair p = new Pair { a = a, b = b };
					_nextOverlaps.Add(p);
					bool first = !_overlaps.Contains(p);
					if (trigger && !first) continue;
					string name = trigger ? "OnTriggerEnter" : first ? "OnCollisionEnter" : "OnCollisionStay";
					messages.Add(new Message { to = a, name = name, arg = trigger ? (object)b : MakeCollision(boxes[i], bi, boxes[j], bj) });
					messages.Add(new Message { to = b, name = name, arg = trigger ? (object)a : MakeCollision(boxes[j], bj, boxes[i], bi) });
				}
			for (int i = 0; i < n; i++)
				if (owners[i] != null && !owners[i].isKinematic && !_colliders[i].isTrigger && Live(_colliders[i]))
					for (int j = 0; j < n; j++)
						if (owners[j] == null && !_colliders[j].isTrigger && Live(_colliders[j])) PushOut(owners[i], _colliders[i], boxes[j]);
			HashSet<Pair> last = _overlaps;
			_overlaps = _nextOverlaps;
			_nextOverlaps = last;
			_nextOverlaps.Clear();
			foreach (Message m in messages) Notify(m.to, m.name, m.arg);
		}

		static Collision MakeCollision(Box own, Rigidbody mine, Box other, Rigidbody theirs)
		{
			Vector3 v = (mine != null ? mine.velocity : Vector3.zero) - (theirs != null ? theirs.velocity : Vector3.zero);
			ContactPoint contact = new ContactPoint { point = own.Clamp(other.Clamp(own.c)) };
			return new Collision { relativeVelocity = v, impactForceSum = v, rigidbody = theirs, contacts = new[] { contact } };
		}

		/// <summary>Sends to the collider's object and, if elsewhere, to its body's object, as Unity does.</summary>
		static void Notify(Collider self, string message, object arg)
		{
			if (!Live(self)) return;
			Engine.SendToObject(self.gameObject, message, arg);
			Rigidbody body = self.Body();
			if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, message, arg);
		}

		/// <summary>If the body's collider overlaps the solid box (separating axis test), moves the body out along the axis of least overlap and drops the velocity into it.</summary>
		static void PushOut(Rigidbody body, BoxCollider collider, Box solid)
		{
			Box own = new Box(collider);
			Vector3 t = own.c - solid.c, normal = Vector3.zero;
			float depth = float.PositiveInfinity;
			for (int i = 0; i < 15; i++)
			{
				Vector3 axis = i < 3 ? own.Axis(i) : i < 6 ? solid.Axis(i - 3) : Vector3.Cross(own.Axis((i - 6) / 3), solid.Axis((i - 6) % 3));
				if (axis.sqrMagnitude < 1e-8f) continue;
				axis = axis.normalized;
				float d = own.Radius(axis) + solid.Radius(axis) - Math.Abs(Vector3.Dot(t, axis));
				// An axis that separates them: no overlap, nothing to push.
				if (d < 0f) return;
				if (d < depth) { depth = d; normal = Vector3.Dot(t, axis) < 0f ? -axis : axis; }
			}
			body.transform.position += normal * depth;
			float into = Vector3.Dot(body.velocity, normal);
			if (into < 0f) body.velocity -= normal * into;
		}

		/// <summary>Separating axis test of two oriented boxes: their 3 + 3 face axes and 9 edge cross products.</summary>
		static bool Overlap(Box a, Box b)
		{
			Vector3 t = b.c - a.c;
			if (t.magnitude > a.h.magnitude + b.h.magnitude) return false;
			for (int i = 0; i < 3; i++)
			{
				if (Separates(a, b, t, a.Axis(i)) || Separates(a, b, t, b.Axis(i))) return false;
				for (int j = 0; j < 3; j++)
					if (Separates(a, b, t, Vector3.Cross(a.Axis(i), b.Axis(j)))) return false;
			}
			return true;
		}

		static bool Separates(Box a, Box b, Vector3 t, Vector3 axis)
		{
			if (axis.sqrMagnitude < 1e-8f) return false;
			return Math.Abs(Vector3.Dot(t, axis)) > a.Radius(axis) + b.Radius(axis);
		}
	}
}
