// Stand-in for the Unity engine (UnityEngine): Camera, rays, box colliders, raycasts, rigidbodies, joints, collisions.
// No collision solver: rigidbodies only integrate their velocity (a body on grounded wheels does not fall); the host
// and tests send the collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		internal Vector3 origin, direction;
		internal Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		internal Collider colliderValue;
		internal float distanceValue;
		internal Vector3 normalValue, pointValue;

		public Collider collider { get { return colliderValue; } }
		public float distance { get { return distanceValue; } }
		public Vector3 normal { get { return normalValue; } }
		public Vector3 point { get { return pointValue; } }
		public Transform transform { get { return colliderValue?.transform; } }
	}

	public class Collider : Component
	{
		internal Vector3 center = Vector3.zero, size = Vector3.one; // a box, as a BoxCollider
		bool enabledValue = true;

		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return enabledValue && gameObject.activeInHierarchy && Hit(ray, distance, out hitInfo);
		}

		// Slab test in the box's local space; a ray starting inside the box does not hit it (as in Unity).
		internal bool Hit(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin) - center;
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float half = Math.Abs(size[i]) * 0.5f;
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (Math.Abs(o[i]) > half) return false;
					continue;
				}
				float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > near) { near = t1; axis = i; }
				far = Math.Min(far, t2);
			}
			if (near > far || near < 0 || near > maxDistance) return false;
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0 ? -1f : 1f;
			Vector3 scale = t.lossyScale;
			n[axis] /= scale[axis] == 0 ? 1f : scale[axis];
			hit.colliderValue = this;
			hit.distanceValue = near;
			hit.pointValue = ray.origin + ray.direction * near;
			hit.normalValue = (t.rotation * n).normalized;
			return true;
		}
	}

	public struct WheelFrictionCurve
	{
		public float stiffness { get; set; }
	}

	public struct WheelHit { }

	public class WheelCollider : Collider
	{
		public float brakeTorque { get; set; }
		public WheelFrictionCurve forwardFriction { get; set; } = new WheelFrictionCurve { stiffness = 1f };
		public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve { stiffness = 1f };

		// On the ground when a collider of another body lies within its reach straight below (no suspension is
		// simulated: a grounded wheel holds its body up, see Physics.Integrate).
		public bool isGrounded
		{
			get
			{
				Transform root = transform.root;
				foreach (RaycastHit hit in Physics.RaycastAll(new Ray(transform.position, new Vector3(0, -1, 0)), GroundReach, ~0))
					if (hit.transform.root != root) return true;
				return false;
			}
		}

		const float GroundReach = 0.6f;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		internal Vector3 angularVelocity = Vector3.zero;
		internal float mass = 1f;
		const float MaxAngularVelocity = 7f; // radians a second, Unity's default limit

		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public Vector3 centerOfMass { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }

		/// <summary>
		/// The change in spin is the rotated torque times the fixed step over the mass, capped at
		/// seven radians a second; Unity divides by the body's inertia tensor, not its mass.
		/// </summary>
		public void AddRelativeTorque(Vector3 torque)
		{
			if (freezeRotation) return;
			angularVelocity += transform.rotation * torque * (Time.fixedDeltaTime / mass);
			if (angularVelocity.magnitude > MaxAngularVelocity) angularVelocity = angularVelocity.normalized * MaxAngularVelocity;
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = transform.position - explosionPosition;
			float dist = d.magnitude;
			if (dist > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
			AddForce(d.normalized * explosionForce * falloff, ForceMode.Force);
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
	}

	public class HingeJoint : Joint { }

	public struct ContactPoint
	{
		internal Vector3 pointValue, normalValue;
		public Vector3 point { get { return pointValue; } }
		public Vector3 normal { get { return normalValue; } }
	}

	public class Collision
	{
		internal GameObject other;
		internal Vector3 relativeVelocityValue;
		internal ContactPoint[] contactsValue;

		public GameObject gameObject { get { return other; } }
		public Vector3 relativeVelocity { get { return relativeVelocityValue; } }
		public ContactPoint[] contacts { get { return contactsValue; } }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2); // every layer but "Ignore Raycast"

		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(new Ray(origin, direction), out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		// Every enabled collider on an active object of the mask's layers that the ray meets, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (GameObject go in Runtime.objects)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
					if (c is Collider col && col.enabled && col.Hit(ray, distance, out RaycastHit hit)) hits.Add(hit);
			}
			return hits.OrderBy(h => h.distance).ToArray(); // stable: on a tie the object made first comes first
		}

		// One fixed step: gravity (unless wheels hold the body on the ground) and velocity for each non-kinematic body on an
		// active object.
		internal static void Integrate()
		{
			float dt = Time.fixedDeltaTime;
			foreach (GameObject go in Runtime.objects.ToArray())
			{
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb == null || rb.isKinematic || !go.activeInHierarchy) continue;
				if (!Array.Exists(go.GetComponentsInChildren<WheelCollider>(false), w => w.enabled && w.isGrounded)) rb.velocity += gravity * dt;
				else if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
				go.transform.position += rb.velocity * dt;
				if (!rb.freezeRotation && rb.angularVelocity != Vector3.zero)
					go.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * go.transform.rotation;
			}
		}
	}

	// A perspective camera looking along its transform's forward; screen (0,0) is the bottom left.
	public class Camera : Behaviour
	{
		const float NearClip = 0.3f;
		float aspectValue = -1f;
		internal float fieldOfView = 60f;

		/// <summary>
		/// Fixed at 1000 here; Unity's far clip plane defaults to 1000 but can be set.
		/// </summary>
		public float farClipPlane { get { return 1000f; } }
		public float aspect { get { return aspectValue > 0 ? aspectValue : (float)Screen.width / Screen.height; } set { aspectValue = value; } }

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// The camera-space point at depth z (along forward) seen at the screen point.
		Vector3 ViewPoint(Vector3 screen, float z)
		{
			float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
			return new Vector3(nx * TanHalf * aspect * z, ny * TanHalf * z, z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 dir = transform.rotation * ViewPoint(position, 1f);
			return new Ray(transform.position + dir * NearClip, dir);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewPoint(position, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
			return new Vector3(
				(v.x / (z * TanHalf * aspect) + 1f) * 0.5f * Screen.width,
				(v.y / (z * TanHalf) + 1f) * 0.5f * Screen.height,
				v.z);
		}

		static bool Usable(Camera c) { return c.enabled && c.gameObject.activeInHierarchy; }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Runtime.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (GameObject go in Runtime.objects)
					foreach (Component c in go.components)
						if (c is Camera cam && Usable(cam)) list.Add(cam);
				return list.ToArray();
			}
		}
	}
}
