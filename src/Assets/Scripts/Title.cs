/*
 * Sets the title text to "Alchemist" on any collision.
 */
using UnityEngine;
using UnityEngine.UI;

public class Title : MonoBehaviour
{
		[SerializeField]
		private Text m_Title;

		private void OnCollisionEnter (Collision collision)
		{
				m_Title.text = "Alchemist";
		}
}
