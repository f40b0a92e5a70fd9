using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Block column.
/// </summary>
public class BlockColumn : MonoBehaviour
{
		/// <summary>
		/// The blocks.
		/// </summary>
		private List<BaseBlock> m_Blocks;

		/// <summary>
		/// On start
		/// </summary>
		private void Start ()
		{
				// Created in Start, so AddBlock and RemoveBlock assume this column's Start has
				// already run.
				m_Blocks = new List<BaseBlock> ();
		}

		/// <summary>
		/// Adds the block to the list.
		/// </summary>
		/// <param name="block">Block.</param>
		public void AddBlock (BaseBlock block)
		{
				m_Blocks.Add (block);
				UpdateBlocks ();
		}

		/// <summary>
		/// Removes the block.
		/// </summary>
		/// <param name="block">Block.</param>
		public void RemoveBlock (BaseBlock block)
		{
				Debug.Log ("removing block");
				// Removing a block that is not listed changes nothing, but connections are still
				// rebuilt.
				m_Blocks.Remove (block);
				UpdateBlocks ();
		}

		/// <summary>
		/// Contains the specified block.
		/// </summary>
		/// <returns>true if contains the specified block; otherwise, false.</returns>
		/// <param name="block">Block.</param>
		public bool Contains (BaseBlock block)
		{
				return m_Blocks.Contains (block);
		}

		/// <summary>
		/// Updates all blocks, if one is missing
		/// </summary>
		private void UpdateBlocks ()
		{
				// Every add or remove rebuilds each remaining block's connections from its own
				// raycasts, so blocks that close a gap become linked.
				for (int b = 0; b < m_Blocks.Count; b++) {
						m_Blocks [b].ResetConnections ();
				}
		}
}
