/*
 * Asks AudioManager for a clang sound on every collision.
 */
using UnityEngine;

public class MenuBlock : MonoBehaviour
{
		private void OnCollisionEnter ()
		{
				Debug.Log ("Clang");
				AudioManager.Instance.PlaySfx ();
		}
}
