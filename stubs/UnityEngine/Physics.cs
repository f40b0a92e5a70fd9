// A stand-in for the Unity engine's physics: boxes that fall, land and collide, and rays cast at them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// A point or a direction.
/// </summary>
public struct Vector3
{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
				this.x = x;
				this.y = y;
				this.z = z;
		}

		public static Vector3 zero {
				get {
						return new Vector3 (0f, 0f, 0f);
				}
		}

		public static Vector3 up {
				get {
						return new Vector3 (0f, 1f, 0f);
				}
		}

		public static Vector3 down {
				get {
						return new Vector3 (0f, -1f, 0f);
				}
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
				Vector3 d = a - b;
				return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
				return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
				return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
				return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static bool operator == (Vector3 a, Vector3 b)
		{
				// Exact, unlike Unity's Vector3 ==, which also counts vectors less than 1e-5 apart
				// as equal.
				return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator != (Vector3 a, Vector3 b)
		{
				return !(a == b);
		}

		internal float this [int axis] {
				get {
						return axis == 0 ? x : axis == 1 ? y : z;
				}
		}
}

/// <summary>
/// A point or a direction on the screen, as the scroll wheel gives it.
/// </summary>
public struct Vector2
{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
				this.x = x;
				this.y = y;
		}

		public static Vector2 zero {
				get {
						return new Vector2 (0f, 0f);
				}
		}

		public static bool operator == (Vector2 a, Vector2 b)
		{
				return a.x == b.x && a.y == b.y;
		}

		public static bool operator != (Vector2 a, Vector2 b)
		{
				return !(a == b);
		}
}

/// <summary>
/// A rotation; blocks are never turned.
/// </summary>
public struct Quaternion
{
		public static Quaternion identity {
				get {
						return new Quaternion ();
				}
		}
}

public struct Ray
{
		public Vector3 origin;
		public Vector3 direction;
}

public struct RaycastHit
{
		public Vector3 point;
		public Rigidbody rigidbody;
}

public class Collision
{
		public Rigidbody rigidbody;
}

/// <summary>
/// A body that falls, unless it is kinematic.
/// </summary>
public class Rigidbody : Component
{
		public bool isKinematic;

		/// <summary>
		/// The box it rests on, null while it falls.
		/// </summary>
		internal BoxCollider m_Ground;
}

/// <summary>
/// A box centred on the transform.
/// </summary>
public class BoxCollider : Component
{
		public Vector3 size = new Vector3 (1f, 1f, 1f);

		internal Vector3 Min {
				get {
						return transform.position - size * 0.5f;
				}
		}

		internal Vector3 Max {
				get {
						return transform.position + size * 0.5f;
				}
		}
}

/// <summary>
/// An orthographic camera looking along +z.
/// </summary>
public class Camera : Component
{
		public static Camera main {
				get {
						return Engine.All<Camera> ().FirstOrDefault ();
				}
		}

		public Ray ScreenPointToRay (Vector3 position)
		{
				// A screen point is taken as world units offset by the camera; Unity maps pixels
				// through the camera's projection and viewport.
				return new Ray { origin = new Vector3 (position.x, position.y, 0f) + transform.position, direction = new Vector3 (0f, 0f, 1f) };
		}
}

public static class Physics
{
		/// <summary>
		/// How far a body falls in a frame.
		/// </summary>
		private const float m_Fall = 0.5f;

		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
				return Raycast (ray.origin, ray.direction, out hitInfo);
		}

		/// <summary>
		/// The nearest box along the ray; a box that holds the origin is passed over.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
				hitInfo = new RaycastHit ();
				float nearest = float.MaxValue;
				foreach (BoxCollider box in Engine.All<BoxCollider> ()) {
						float near = 0f;
						float far = float.MaxValue;
						bool inside = true;
						for (int axis = 0; axis < 3; axis++) {
								float min = box.Min [axis] - origin [axis];
								float max = box.Max [axis] - origin [axis];
								inside &= min < 0f && max > 0f;
								if (direction [axis] != 0f) {
										near = Math.Max (near, Math.Min (min / direction [axis], max / direction [axis]));
										far = Math.Min (far, Math.Max (min / direction [axis], max / direction [axis]));
								} else if (min > 0f || max < 0f) {
										far = -1f;
								}
						}
						if (!inside && near <= far && near < nearest) {
								nearest = near;
								hitInfo.point = origin + direction * near;
								hitInfo.rigidbody = box.GetComponent<Rigidbody> ();
						}
				}
				return nearest < float.MaxValue;
		}

		/// <summary>
		/// Each body with a box falls a step, unless a box right below holds it; landing, both get OnCollisionEnter.
		/// </summary>
		internal static void Step ()
		{
				List<BoxCollider> boxes = Engine.All<BoxCollider> ();
				foreach (Rigidbody body in Engine.All<Rigidbody> ().Where (b => !b.isKinematic && b.GetComponent<BoxCollider> () != null).OrderBy (b => b.transform.position.y)) {
						BoxCollider box = body.GetComponent<BoxCollider> ();
						BoxCollider ground = boxes.Where (other => other != box && Overlap (box, other, 0) && Overlap (box, other, 2) && other.transform.position.y < box.transform.position.y).MaxBy (other => other.Max.y);
						Vector3 position = body.transform.position;
						// A body falls a fixed half unit each frame and lands only on a box below;
						// Unity's bodies accelerate and collide on every side.
						if (ground != null && box.Min.y - m_Fall <= ground.Max.y) {
								body.transform.position = new Vector3 (position.x, ground.Max.y + box.size.y * 0.5f, position.z);
								if (body.m_Ground != ground) {
										body.m_Ground = ground;
										Collide (body.gameObject, ground.GetComponent<Rigidbody> ());
										Collide (ground.gameObject, body);
								}
						} else {
								body.transform.position = position + Vector3.down * m_Fall;
								body.m_Ground = null;
						}
				}
		}

		private static bool Overlap (BoxCollider a, BoxCollider b, int axis)
		{
				return a.Min [axis] < b.Max [axis] && b.Min [axis] < a.Max [axis];
		}

		private static void Collide (GameObject target, Rigidbody other)
		{
				foreach (Component component in target.m_Components) {
						Engine.Call (component, "OnCollisionEnter", new Collision { rigidbody = other });
				}
		}
}
