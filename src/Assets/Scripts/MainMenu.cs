using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
		[SerializeField]
		private Text m_Title;
		[SerializeField]
		private GameObject m_InfoDisplay;

		/// <summary>
		/// Raises the exit clicked event.
		/// </summary>
		public void OnExitClicked ()
		{
				Application.Quit ();
		}

		/// <summary>
		/// Raises the play clicked event.
		/// </summary>
		public void OnPlayClicked ()
		{
				// Loads the game scene at build index 1; the game's exit button returns to 0.
				Application.LoadLevel (1);
		}

		/// <summary>
		/// Raises the info display click event.
		/// </summary>
		public void OnInfoDisplayClick ()
		{
				// The title is blanked while the info panel shows and restored when it closes.
				if (!m_InfoDisplay.activeSelf) {
						m_Title.text = string.Empty;
						m_InfoDisplay.SetActive (true);
				} else {
						m_Title.text = "Alchemist";
						m_InfoDisplay.SetActive (false);
				}
		}
}
