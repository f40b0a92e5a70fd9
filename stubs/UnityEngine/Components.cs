// A stand-in for the Unity engine's sound and looks: plain values, no output but a sound's name.
using System;

namespace UnityEngine;

/// <summary>
/// Plays a clip: prints its object's name, then stays playing for a while.
/// </summary>
public class AudioSource : Component
{
		internal int m_Frames;

		public bool isPlaying {
				get {
						return m_Frames > 0;
				}
		}

		public void Play ()
		{
				Console.WriteLine ("sound: " + gameObject.name);
				// Stays playing 30 frames whatever the clip, unlike Unity.
				m_Frames = 30;
		}
}

public class AudioClip : Object
{
}

/// <summary>
/// A blank placeholder for the missing art, known by its name.
/// </summary>
public class Material : Object
{
}

public class Renderer : Component
{
		public Material material;
}

public class ParticleSystem : Component
{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
				isPlaying = true;
		}

		public void Stop ()
		{
				isPlaying = false;
		}
}
