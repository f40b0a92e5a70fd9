/*
 * Each frame, moves this object to where the cursor ray hits a rigidbody; other hits and misses
 * leave it where it was.
 */
using UnityEngine;

/// <summary>
/// Mouse position.
/// </summary>
public class MousePosition : MonoBehaviour
{
		/// <summary>
		/// On Update.
		/// </summary>
		private void Update ()
		{
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;

				if (Physics.Raycast (ray, out hit)) {
						if (hit.rigidbody != null) {
								// Takes x from the hit body's centre, y from the hit point, and
								// fixes z at zero.
								Vector3 newPosition = new Vector3 (hit.rigidbody.transform.position.x, hit.point.y, 0f);
								transform.position = newPosition;
						}
					
				}
		}
}
