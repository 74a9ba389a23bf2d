// Stands in for Unity's physics, plainly: bodies under gravity, overlaps that send trigger and collision messages (no response), and the character controller.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// Moves the free bodies one frame, then tells both sides of every overlap that began this
		/// frame between a free body's collider and any other.
		/// </summary>
		internal static void Simulate()
		{
			var bodies = Host.components.OfType<Rigidbody>().Where(b => !b.isKinematic && b.gameObject.activeInHierarchy).ToList();
			foreach (var body in bodies) body.Integrate(Time.deltaTime);
			var colliders = Host.components.OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in colliders.Where(c => bodies.Contains(c.attachedRigidbody)))
				foreach (var b in colliders)
				{
					if (b.gameObject == a.gameObject || !a.Overlaps(b)) continue;
					var pair = colliders.IndexOf(a) < colliders.IndexOf(b) ? (a, b) : (b, a);
					if (now.Add(pair) && !touching.Contains(pair)) Contact(a, b);
				}
			touching = now;
		}

		/// <summary>
		/// Only the enter messages are sent here; Unity also sends OnTriggerStay, OnTriggerExit and
		/// the matching collision messages, and pushes colliding bodies apart, which this stub
		/// never does.
		/// </summary>
		static void Contact(Collider a, Collider b)
		{
			if (a.isTrigger || b.isTrigger)
			{
				a.gameObject.SendMessage("OnTriggerEnter", b);
				b.gameObject.SendMessage("OnTriggerEnter", a);
			}
			else
			{
				a.gameObject.SendMessage("OnCollisionEnter", new Collision(b));
				b.gameObject.SendMessage("OnCollisionEnter", new Collision(a));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float maxAngularVelocity = 7f;
		public float angularDrag = 0.05f;

		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		/// <summary>
		/// The torque goes straight into angularVelocity, with no mass or inertia, so Force acts
		/// like Acceleration and Impulse like VelocityChange, unlike Unity, where Force and Impulse
		/// are divided by the inertia.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) =>
			angularVelocity += torque * (mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? 1 : Time.deltaTime);

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(rotation * torque, mode);

		/// <summary>Exact for constant gravity, so a launch lands where its arc was aimed.</summary>
		internal void Integrate(float dt)
		{
			var g = useGravity ? Physics.gravity : Vector3.zero;
			transform.position += velocity * dt + g * (0.5f * dt * dt);
			velocity += g * dt;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			if (angularVelocity.magnitude > 0)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		public Rigidbody attachedRigidbody => gameObject.GetComponent<Rigidbody>();
		internal Vector3 WorldCenter => transform.TransformPoint(center);
		internal abstract Vector3 Closest(Vector3 point);

		internal bool Overlaps(Collider other)
		{
			if (this is SphereCollider s) return Vector3.Distance(other.Closest(s.WorldCenter), s.WorldCenter) < s.WorldRadius;
			if (other is SphereCollider) return other.Overlaps(this);
			var a = (BoxCollider)this;
			var b = (BoxCollider)other;
			var d = a.WorldCenter - b.WorldCenter;
			var h = a.Half + b.Half;
			return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				var s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override Vector3 Closest(Vector3 point)
		{
			var d = point - WorldCenter;
			return WorldCenter + d.normalized * Math.Min(d.magnitude, WorldRadius);
		}
	}

	/// <summary>An axis-aligned box: the transform's rotation is not applied to it.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal Vector3 Half
		{
			get
			{
				var s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			}
		}

		internal override Vector3 Closest(Vector3 point)
		{
			var c = WorldCenter;
			var h = Half;
			return new Vector3(Mathf.Clamp(point.x, c.x - h.x, c.x + h.x), Mathf.Clamp(point.y, c.y - h.y, c.y + h.y), Mathf.Clamp(point.z, c.z - h.z, c.z + h.z));
		}
	}

	/// <summary>
	/// Holds only the other collider, while Unity's Collision also carries contact points and
	/// relative velocity.
	/// </summary>
	public class Collision
	{
		internal Collision(Collider collider) { this.collider = collider; }
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
	}

	/// <summary>Moves freely and stands on the ground at y = 0.</summary>
	public class CharacterController : Component
	{
		public bool isGrounded { get; private set; }

		public void Move(Vector3 motion)
		{
			var p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (isGrounded) p.y = 0;
			transform.position = p;
		}
	}
}
