// A stand-in for the Unity engine's player loop, and the small static services that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// The host's side of the engine: the scene, the levels and the frame.
/// </summary>
public static class Engine
{
		/// <summary>
		/// The objects of the scene, oldest first.
		/// </summary>
		public static List<GameObject> Objects = new List<GameObject> ();

		/// <summary>
		/// What builds each level, by its index.
		/// </summary>
		public static Dictionary<int, Action> Levels = new Dictionary<int, Action> ();

		/// <summary>
		/// Set by Application.Quit.
		/// </summary>
		public static bool Quitting;

		internal static int m_LevelToLoad = -1;

		internal static List<GameObject> m_ToDestroy = new List<GameObject> ();

		/// <summary>
		/// The components of type T on the active objects of the scene.
		/// </summary>
		public static List<T> All<T> ()
		{
				return Objects.Where (o => o.activeSelf).SelectMany (o => o.m_Components.OfType<T> ()).ToList ();
		}

		/// <summary>
		/// Destroys every object of the scene, newest first, and builds the level.
		/// </summary>
		private static void Load (int index)
		{
				while (Objects.Count > 0) {
						Remove (Objects [Objects.Count - 1]);
				}
				Levels [index] ();
		}

		/// <summary>
		/// Runs one frame: the Starts due, the Updates, physics, the sounds' time, the destroys and a level load.
		/// </summary>
		public static void Frame ()
		{
				List<MonoBehaviour> scripts = All<MonoBehaviour> ();
				foreach (MonoBehaviour script in scripts.Where (s => !s.m_Started)) {
						script.m_Started = true;
						Call (script, "Start");
				}
				foreach (MonoBehaviour script in scripts.Where (s => s.gameObject.activeSelf)) {
						Call (script, "Update");
				}
				Physics.Step ();
				foreach (AudioSource source in All<AudioSource> ()) {
						source.m_Frames--;
				}
				foreach (GameObject obj in m_ToDestroy.ToList ()) {
						Remove (obj);
				}
				m_ToDestroy.Clear ();
				if (m_LevelToLoad >= 0) {
						Load (m_LevelToLoad);
						m_LevelToLoad = -1;
				}
				Input.releasedButton = -1;
				Input.mouseScrollDelta = Vector2.zero;
		}

		/// <summary>
		/// Takes the object out of the scene, then sends OnDestroy to its scripts.
		/// </summary>
		private static void Remove (GameObject obj)
		{
				if (Objects.Remove (obj)) {
						obj.m_Destroyed = true;
						obj.m_Components.ForEach (c => c.m_Destroyed = true);
						obj.m_Components.ForEach (c => Call (c, "OnDestroy"));
				}
		}

		/// <summary>
		/// Sends a message to a script that declares it, with the argument if the method takes one.
		/// </summary>
		internal static void Call (Component component, string message, object argument = null)
		{
				MethodInfo method = component.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (component is MonoBehaviour && method != null) {
						method.Invoke (component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new [] { argument }, null);
				}
		}
}

/// <summary>
/// Loads levels and quits.
/// </summary>
public static class Application
{
		public static void LoadLevel (int index)
		{
				Engine.m_LevelToLoad = index;
		}

		public static void Quit ()
		{
				// Unity's Quit ends the player; this one only sets a flag that the host checks
				// after the frame.
				Engine.Quitting = true;
		}
}

/// <summary>
/// The mouse, as the host sets it; a release and a scroll last one frame.
/// </summary>
public static class Input
{
		public static Vector3 mousePosition;

		public static Vector2 mouseScrollDelta;

		/// <summary>
		/// The mouse button released this frame, -1 for none.
		/// </summary>
		public static int releasedButton = -1;

		public static bool GetMouseButtonUp (int button)
		{
				return releasedButton == button;
		}
}

/// <summary>
/// Writes to standard output.
/// </summary>
public static class Debug
{
		public static void Log (object message)
		{
				// Unity's Debug.Log goes to its console and player log; this one writes to
				// standard output, which the tests capture.
				Console.WriteLine (message);
		}
}

/// <summary>
/// Random numbers.
/// </summary>
public static class Random
{
		private static System.Random m_Random = new System.Random ();

		/// <summary>
		/// A number from min to max, max excluded.
		/// </summary>
		public static int Range (int min, int max)
		{
				return m_Random.Next (min, max);
		}
}

/// <summary>
/// Marks a private field that the scene fills.
/// </summary>
public class SerializeField : Attribute
{
}
