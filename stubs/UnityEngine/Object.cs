// A stand-in for the Unity engine: its objects, game objects and components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Base of all that the engine holds; a destroyed object compares equal to null.
/// </summary>
public class Object
{
		public string name;

		internal bool m_Destroyed;

		public static bool operator == (Object a, Object b)
		{
				return ReferenceEquals (a, b) || (IsNull (a) && IsNull (b));
		}

		public static bool operator != (Object a, Object b)
		{
				return !(a == b);
		}

		private static bool IsNull (Object obj)
		{
				return ReferenceEquals (obj, null) || obj.m_Destroyed;
		}

		/// <summary>
		/// Destroys the game object at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj)
		{
				// Unity's Destroy also takes a component and removes only that; this cast throws
				// for anything but a game object.
				Engine.m_ToDestroy.Add ((GameObject)obj);
		}

		/// <summary>
		/// Copies the game object, each of its components, into the scene at the position.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
				GameObject source = (GameObject)original;
				GameObject copy = new GameObject (source.name);
				copy.tag = source.tag;
				// The clones are shallow, so references inside the copy still point at the
				// original's objects. Unity re-points those within the copied hierarchy.
				copy.m_Components = source.m_Components.Select (c => (Component)c.MemberwiseClone ()).ToList ();
				foreach (Component component in copy.m_Components) {
						component.gameObject = copy;
				}
				copy.transform.position = position;
				foreach (Component component in copy.m_Components) {
						Engine.Call (component, "Awake");
				}
				return copy;
		}
}

/// <summary>
/// An object of the scene, that holds components.
/// </summary>
public class GameObject : Object
{
		public string tag = "Untagged";

		internal List<Component> m_Components = new List<Component> ();

		private bool m_Active = true;

		/// <summary>
		/// Creates the game object, with its transform, in the scene.
		/// </summary>
		public GameObject (string name)
		{
				this.name = name;
				AddComponent<Transform> ();
				Engine.Objects.Add (this);
		}

		public bool activeSelf {
				get {
						return m_Active;
				}
		}

		public Transform transform {
				get {
						return GetComponent<Transform> ();
				}
		}

		public void SetActive (bool value)
		{
				m_Active = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
				T component = new T ();
				component.gameObject = this;
				m_Components.Add (component);
				Engine.Call (component, "Awake");
				return component;
		}

		public T GetComponent<T> ()
		{
				return m_Components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
				return Engine.Objects.FirstOrDefault (o => o.activeSelf && o.tag == tag);
		}
}

/// <summary>
/// A part of a game object.
/// </summary>
public class Component : Object
{
		public GameObject gameObject;

		public Transform transform {
				get {
						return gameObject.transform;
				}
		}

		public Renderer renderer {
				get {
						return GetComponent<Renderer> ();
				}
		}

		public ParticleSystem particleSystem {
				get {
						return GetComponent<ParticleSystem> ();
				}
		}

		public T GetComponent<T> ()
		{
				return gameObject.GetComponent<T> ();
		}
}

/// <summary>
/// A script, that the engine sends its messages to.
/// </summary>
public class MonoBehaviour : Component
{
		internal bool m_Started;
}

/// <summary>
/// Where a game object stands.
/// </summary>
public class Transform : Component
{
		public Vector3 position;
}
