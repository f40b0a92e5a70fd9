using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Enum for blocks
/// </summary>
public enum BlockType
{
		/// <summary>
		/// Iron..Gold are consecutive from 0, and SetNextBlockType relies on this. Adding 1 gives
		/// the next metal, e.g. Silver (4) + 1 = Mercury (5), Mercury + 1 = Gold (6).
		/// </summary>
		None = -1,
		Iron = 0,
		Copper,
		Lead,
		Tin,
		Silver,
		Mercury,
		Gold,
		Bronze,
		Amalgam
}

/// <summary>
/// Base for a block. Takes in the type and connections to itself
/// </summary>
public class BaseBlock : MonoBehaviour
{
		/// <summary>
		/// The type of block
		/// </summary>
		private BlockType m_Type;

		/// <summary>
		/// Whether or not we can transmute
		/// </summary>
		private bool m_CanTransmute;

		/// <summary>
		/// The connecting blocks.
		/// </summary>
		private List<BaseBlock> m_ConnectingBlocks;

		/// <summary>
		/// Gets or sets the type of the block.
		/// </summary>
		/// <value>The type.</value>
		public BlockType Type {
				get {
						return m_Type;
				}
				set {
						m_Type = value;
				}
		}

		/// <summary>
		/// Gets the connections.
		/// </summary>
		/// <returns>The connections.</returns>
		public List<BaseBlock> GetConnections ()
		{
				return m_ConnectingBlocks;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance can transmute.
		/// </summary>
		/// <value><c>true</c> if this instance can transmute; otherwise, <c>false</c>.</value>
		public bool CanTransmute {
				get {
						return m_CanTransmute;
				}
				set {
						m_CanTransmute = value;
				}
		}

		/// <summary>
		/// Adds the connection.
		/// </summary>
		/// <param name="block">Block.</param>
		public void AddConnection (BaseBlock block)
		{
				// No duplicate check here. ProcessConnection tests ConnectionsContains first, and
				// ResetConnections clears the list before adding.
				m_ConnectingBlocks.Add (block);
		}

		/// <summary>
		/// Connections the contains.
		/// </summary>
		/// <returns><c>true</c>, if contains was connectionsed, <c>false</c> otherwise.</returns>
		/// <param name="block">Block.</param>
		public bool ConnectionsContains (BaseBlock block)
		{
				return m_ConnectingBlocks.Contains (block);
		}

		// Use this for initialization
		private void Awake ()
		{
				// Created in Awake so the list exists before any collision or another script's
				// AddConnection call.
				m_ConnectingBlocks = new List<BaseBlock> ();
		}

		// upon colliding with another object
		private void OnCollisionEnter (Collision collision)
		{
				// Plays on every collision, including ones with objects that have no rigidbody.
				AudioManager.Instance.PlaySfx ();
				// if the object collided with is a block
				if (collision.rigidbody != null) {
						// if you're mercury, you can become anything
						if (m_Type == BlockType.Mercury) {
								// Mercury becomes transmutable on touching any rigidbody, block or
								// not.
								m_CanTransmute = true;
						}

						// check to see if we should connect them!
						BlockManager.Instance.ProcessConnection (this, collision.rigidbody.gameObject);
				}
		}

		/// <summary>
		/// Resets the connections, by looking above and below it and exclusively connecting to it
		/// </summary>
		public void ResetConnections ()
		{
				// Connections are replaced wholesale. Afterwards the list holds at most the first
				// block hit straight above and the first hit straight below.
				if (m_ConnectingBlocks.Count > 0) {
						m_ConnectingBlocks.Clear ();
				}

				RaycastHit hit;
				if (Physics.Raycast (transform.position, Vector3.up, out hit) && hit.rigidbody != null) {
						BaseBlock block = hit.rigidbody.GetComponent<BaseBlock> ();
						
						if (block != null) {
								AddConnection (block);
						}
				}
				if (Physics.Raycast (transform.position, Vector3.down, out hit) && hit.rigidbody != null) {
						BaseBlock block = hit.rigidbody.GetComponent<BaseBlock> ();

						if (block != null) {
								AddConnection (block);
						}
				}
		}

		// Update is called once per frame
		private void Update ()
		{
				// if we're waaaaay below the cooked pancake, be gone with thee!
				if (transform.position.y < -15.0f) {
						// A block that falls past y = -15 is destroyed, and its OnDestroy then
						// removes it from the game tallies.
						Destroy (gameObject);
				}
		}

		void OnDestroy ()
		{
				Debug.Log ("et tu, Brute?");
				// GameController only adjusts counts for blocks it finds in a column.
				GameController.Instance.RemoveBlock (this);
		}
}
