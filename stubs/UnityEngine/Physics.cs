// Stand-in for Unity's physics and camera: Rigidbody, colliders, Physics.Raycast, Camera.
// Rigidbodies move from their forces; there is no collision detection (the host reports contacts),
// colliders are spheres for Raycast and SweepTest, and the camera is one pinhole looking along +z.
using System;
using System.Linq;

namespace UnityEngine {
	public enum RigidbodyConstraints {
		None
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1, drag;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		Vector3 force;

		public void AddRelativeForce(float x, float y, float z) {
			force += transform.rotation.Rotate(new Vector3(x, y, z));
		}

		internal void Step(float dt) {
			velocity += force * (dt / mass);
			velocity = velocity * Math.Max(0, 1 - drag * dt);
			transform.position += velocity * dt;
			force = Vector3.zero;
		}

		public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance) {
			return Physics.Cast(collider, transform.position, direction, distance, out hitInfo);
		}
	}

	public class PhysicMaterial : Object {
		public float dynamicFriction, staticFriction, bounciness;
	}

	public class Collider : Component {
		public float radius = 1;
		PhysicMaterial shared;

		public PhysicMaterial material {
			get { return shared ?? (shared = new PhysicMaterial()); }
			set { shared = value; }
		}
	}

	public class CapsuleCollider : Collider {
	}

	public class Collision {
		public GameObject gameObject;
		public Vector3 relativeVelocity;
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			direction.Normalize();
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public float distance;
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			return Cast(null, ray.origin, ray.direction, distance, out hitInfo);
		}

		// The nearest other collider that a sphere of the caster's radius (a point for none), moved
		// from origin along direction, meets within distance.
		internal static bool Cast(Collider caster, Vector3 origin, Vector3 direction, float distance, out RaycastHit hitInfo) {
			direction.Normalize();
			float nearest = float.PositiveInfinity;
			foreach (var other in Engine.Live().Select(o => o.collider).Where(c => c != null && c != caster)) {
				float reach = other.radius + (caster == null ? 0 : caster.radius);
				Vector3 toOrigin = origin - other.transform.position;
				float b = Vector3.Dot(toOrigin, direction), c = toOrigin.sqrMagnitude - reach * reach, d = b * b - c;
				float t = -b - (float)Math.Sqrt(Math.Max(d, 0));
				if (d >= 0 && t >= 0 && t <= distance && t < nearest)
					nearest = t;
			}
			hitInfo = new RaycastHit { distance = nearest };
			return nearest <= distance;
		}
	}

	public class Camera : Component {
		public static Camera main {
			get { return (Camera)Engine.Live().FirstOrDefault(o => o.tag == "MainCamera")?.GetComponent(typeof(Camera)); }
		}

		// One pinhole with a focal length of the screen's height in pixels.
		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray(transform.position, new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, Screen.height));
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 d = position - transform.position;
			return new Vector3(0.5f + d.x / d.z * Screen.height / Screen.width, 0.5f + d.y / d.z, d.z);
		}
	}
}
