// A stand-in for the Unity engine's user interface: plain values that the host shows.
namespace UnityEngine.UI;

public class Slider : Component
{
		/// <summary>
		/// Unity clamps value to the slider's range; this field does not.
		/// </summary>
		public float value;
		public float maxValue;
}

public class Text : Component
{
		public string text = string.Empty;
}
