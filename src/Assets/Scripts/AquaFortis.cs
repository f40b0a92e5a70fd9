using UnityEngine;

/// <summary>
/// Control the aqua fortis
/// </summary>
public class AquaFortis : MonoBehaviour
{
		/// <summary>
		/// The object to destroy, null if nothing
		/// </summary>
		private GameObject m_ObjectToDestroy;

		/// <summary>
		/// The life coefficient, to keep the destroying move
		/// </summary>
		private int m_Timer;

		/// <summary>
		/// How long this lasts
		/// </summary>
		private int m_Lifespan;

		/// <summary>
		/// The life coefficient Max
		/// </summary>
		private int m_MaxTimer = 60;

		/// <summary>
		/// The lifespan coefficient max
		/// </summary>
		private int m_MaxLifespan = 600;

		/// <summary>
		/// When collided with something
		/// </summary>
		private void OnCollisionEnter (Collision collision)
		{
				Debug.Log ("collided");
				if (collision.rigidbody != null) {
						AudioManager.Instance.PlayAFSfx ();
						// if we collided with a block, destroy it
						BaseBlock block = collision.rigidbody.GetComponent<BaseBlock> ();
						
						if (block != null) {
								// Gold and Copper blocks resist the acid: touching one leaves
								// m_ObjectToDestroy as it was, so the acid carries on.
								if (block.Type != BlockType.Gold && block.Type != BlockType.Copper) {
										Debug.Log ("Destroying Block");
										m_ObjectToDestroy = block.gameObject;
								}
						} else {
								// A rigidbody without a BaseBlock makes the acid its own target.
								m_ObjectToDestroy = gameObject;
						}
				} else {
						// otherwise, destroy self
						m_ObjectToDestroy = gameObject;
				}
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		private void Update ()
		{
				if (m_Lifespan >= m_MaxLifespan) {
						AudioManager.Instance.PlayAFSfx ();
						Destroy (gameObject);
				}
				if (m_ObjectToDestroy != null) {
						// The target is destroyed once m_Timer reaches 60 Update frames. Both
						// counters then reset, so the acid gets another 600 frames of life after
						// each block it eats.
						if (m_Timer >= m_MaxTimer) {
								m_Timer = 0;
								m_Lifespan = 0;
								// Delete the object
								Destroy (m_ObjectToDestroy);
						} else {
								m_Timer++;
						}
				}
				m_Lifespan++;
		}

		private void OnDestroy ()
		{
				// Keeps GameController's acid count in step, so another acid can be placed.
				GameController.Instance.RemoveAF ();
		}
}
