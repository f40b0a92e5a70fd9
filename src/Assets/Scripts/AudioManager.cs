using UnityEngine;

/// <summary>
/// AudioManager. Singleton
/// </summary>
public class AudioManager : MonoBehaviour
{
		/// <summary>
		/// The AF sfx source.
		/// </summary>
		[SerializeField]
		private AudioSource m_AFSfxSource;
		/// <summary>
		/// The transmute sfx source.
		/// </summary>
		[SerializeField]
		private AudioSource m_TransmuteSfxSource;
		/// <summary>
		/// The clang1.
		/// </summary>
		[SerializeField]
		private AudioSource m_Clang1;
		/// <summary>
		/// The clang2.
		/// </summary>
		[SerializeField]
		private AudioSource m_Clang2;
		/// <summary>
		/// The clang3.
		/// </summary>
		[SerializeField]
		private AudioSource m_Clang3;
		/// <summary>
		/// The acid.
		/// </summary>
		[SerializeField]
		private AudioClip m_Acid;
		/// <summary>
		/// The change.
		/// </summary>
		[SerializeField]
		private AudioClip m_Change;

		//// The m_This.
		private static AudioManager m_This;

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static AudioManager Instance {
				// Looked up lazily on the object tagged "GameController". That object must carry
				// an AudioManager, or this returns null.
				get {
						if (m_This == null) {
								GameObject go = GameObject.FindGameObjectWithTag ("GameController");
								m_This = go.GetComponent<AudioManager> ();
						}
						return m_This;
				}
		}

		/// <summary>
		/// Plays the sfx.
		/// </summary>
		public void PlaySfx ()
		{
				// If all three clang sources are busy, no new clang starts.
				if (m_Clang1.isPlaying && m_Clang2.isPlaying && m_Clang3.isPlaying) {
						return;
				}
				// Integer Random.Range excludes the upper bound, so clang is 1, 2 or 3.
				int clang = UnityEngine.Random.Range (1, 4);
				if (clang == 1) {
						if (!m_Clang1.isPlaying) {
								m_Clang1.Play ();
						} else {
								clang = 2;
						}
				} else if (clang == 2) {
						if (!m_Clang2.isPlaying) {
								m_Clang2.Play ();
						} else {
								clang = 3;
						}
				} else if (clang == 3) {
						if (!m_Clang3.isPlaying) {
								m_Clang3.Play ();
						} else {
								clang = 1;
						}
				}

		}

		/// <summary>
		/// Plays the transmute sfx.
		/// </summary>
		public void PlayTransmuteSfx ()
		{
				// Skipped while playing, so repeated calls do not restart the clip from its start.
				if (!m_TransmuteSfxSource.isPlaying) {
						m_TransmuteSfxSource.Play ();
				}
		}

		/// <summary>
		/// Plays the AF sfx.
		/// </summary>
		public void PlayAFSfx ()
		{
				if (!m_AFSfxSource.isPlaying) {
						m_AFSfxSource.Play ();
				}
		}
}
