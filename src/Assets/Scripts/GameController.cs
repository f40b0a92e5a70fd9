/*
 * Turns mouse input into play: a left click drops the previewed block or an aqua fortis at the
 * cursor marker, a right click transmutes the block under the cursor, and scrolling switches
 * modes. Each placed block is painted by BlockManager, added to the gold slider's maximum and
 * filed into the nearest column before a new preview type is rolled. Destroyed blocks and aqua
 * fortis call RemoveBlock and RemoveAF to undo the counts.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
		[SerializeField]
		private GameObject m_BlockPrefab;
		[SerializeField]
		private GameObject m_AFPrefab;
		[SerializeField]
		private Transform m_MousePos;
		[SerializeField]
		private BaseBlock m_NextBlock;
		[SerializeField]
		private GameObject m_AFDisplay;
		[SerializeField]
		private List<BlockColumn> m_Columns;

		/// <summary>
		/// Starts at the enum default, Iron, until the first roll.
		/// </summary>
		private BlockType m_NextType;

		private BlockColumn m_CurrentColumn;

		// number of blocks
		private int m_BlocksCount;
		private int m_AFCount;

		private bool m_IsPlacingBlocks = true;

		// cap off the amount of blocks and aqua fortis
		private int m_BlocksCountMax = 120;
		private int m_AFCountMax = 10;

		// singleton
		private static GameController m_This;

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static GameController Instance {
				get {
						if (m_This == null) {
								GameObject go = GameObject.FindGameObjectWithTag ("GameController");
								m_This = go.GetComponent<GameController> ();
						}
						return m_This;
				}
		}

		/// <summary>
		/// On Start
		/// </summary>
		private void Start ()
		{
				// Makes the preview show Iron, the type the first click places.
				BlockManager.Instance.SetBlockType (m_NextBlock, m_NextType);
		}

		/// <summary>
		/// Randomizes the block types
		/// </summary>
		public void RandomizeBlockType ()
		{
				// The int overload excludes 21, so values run 0 to 20: Iron 8 in 21, Copper 4,
				// Lead 3, Silver 3, Tin 2, Mercury 1; for example, 16 gives Tin.
				int type = Random.Range (0, 21);
				if (type == 20) {
						m_NextType = BlockType.Mercury;
			
				} else if (type >= 17) {
						m_NextType = BlockType.Silver;
			
				} else if (type >= 15) {
						m_NextType = BlockType.Tin;
			
				} else if (type >= 12) {
						m_NextType = BlockType.Lead;
			
				} else if (type >= 8) {
						m_NextType = BlockType.Copper;
			
				} else {
						m_NextType = BlockType.Iron;
			
				}
				BlockManager.Instance.SetBlockType (m_NextBlock, m_NextType);
		}

		/// <summary>
		/// Called when the exit button is clicked
		/// </summary>
		public void OnExitClicked ()
		{
				Debug.Log ("Exit clicked");
				Application.LoadLevel (0);
		}

		/// <summary>
		/// Remove the Aqua Fortis, called when being destroyed
		/// </summary>
		public void RemoveAF ()
		{
				m_AFCount--;
		}

		// Update is called once per frame
		private void Update ()
		{
				if (Input.GetMouseButtonUp (0)) {// add a prefab
						Debug.Log ("button clicked in update");
						if (m_IsPlacingBlocks) {
								// Once 120 blocks exist, clicks place nothing until RemoveBlock
								// lowers m_BlocksCount.
								if (m_BlocksCount < m_BlocksCountMax) {
										GameObject block = (GameObject)Instantiate (m_BlockPrefab, m_MousePos.position, Quaternion.identity);

										BaseBlock baseBlock = block.GetComponent<BaseBlock> ();
										BlockManager.Instance.SetBlockType (baseBlock, m_NextType);

										BlockManager.Instance.AddToBlocksTotal ();
						
										// The column must be picked before AddBlock, since
										// AddBlock goes to m_CurrentColumn and resets the
										// connections of every block in it.
										GetCurrentColumn (m_MousePos.position);

										m_CurrentColumn.AddBlock (baseBlock);	


										RandomizeBlockType ();
										m_BlocksCount++;
								}
						} else {
								if (m_AFCount < m_AFCountMax) {
										Instantiate (m_AFPrefab, m_MousePos.position, Quaternion.identity);
										m_AFCount++;
								}
						}
				}
				if (Input.GetMouseButtonUp (1)) {
						// do the raycast for an Alchemize action
						RaycastHit hit = new RaycastHit ();
						Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

						if (Physics.Raycast (ray, out hit)) {
								BaseBlock block = null;
								if (hit.rigidbody != null) {
										block = hit.rigidbody.gameObject.GetComponent<BaseBlock> ();
								}
					
								// if not gold, bronze or amalgam, play sfx
								if (block != null) {
										// Gold, Bronze and Amalgam get no sound, yet Transmute is
										// still called; it returns early unless CanTransmute is
										// set.
										if (block.Type != BlockType.Gold && block.Type != BlockType.Bronze && block.Type != BlockType.Amalgam) {
												AudioManager.Instance.PlayTransmuteSfx();
										}
										BlockManager.Instance.Transmute (block);
								}
						} 
				}
				
				if (Input.mouseScrollDelta != Vector2.zero) {
						// Any scroll movement flips the mode and swaps the preview block for the
						// aqua fortis display.
						m_IsPlacingBlocks = !m_IsPlacingBlocks;
						Debug.Log ("toggle the placing of things!");
						if (m_IsPlacingBlocks) {
								m_AFDisplay.SetActive (false);
								m_NextBlock.gameObject.SetActive (true);
						} else {
								m_AFDisplay.SetActive (true);
								m_NextBlock.gameObject.SetActive (false);
						}
				}
		}

		/// <summary>
		/// Removes the block.
		/// </summary>
		/// <param name="block">Block.</param>
		public void RemoveBlock (BaseBlock block)
		{
				Debug.Log ("Looking for column");
				// Only the first column holding the block is updated; a block in no column changes
				// no counts.
				foreach (BlockColumn column in m_Columns) {
						if (column.Contains (block)) {
								Debug.Log ("Found it!");
								column.RemoveBlock (block);
								m_BlocksCount--;
								BlockManager.Instance.RemoveFromBlocksTotal ();
								// Lowering the value here lets CheckComplete compare the reduced
								// value with the reduced maximum.
								if (block.Type == BlockType.Gold) {
										BlockManager.Instance.RemoveGold ();
								}
								BlockManager.Instance.CheckComplete ();
								return;
						}
				}
		}

		/// <summary>
		/// Gets the current column.
		/// </summary>
		/// <param name="pos">Position.</param>
		private void GetCurrentColumn (Vector3 pos)
		{
				// Nearest column by 3D distance; ties keep the earlier one, and the list must not
				// be empty.
				BlockColumn currentCheck = m_Columns [0];
				float dist = Vector3.Distance (pos, currentCheck.transform.position);
				for (int c = 1; c < m_Columns.Count; c++) {
						float dist2 = Vector3.Distance (pos, m_Columns [c].transform.position);
						if (dist2 < dist) {
								dist = dist2;
								currentCheck = m_Columns [c];
						}
				}
				m_CurrentColumn = currentCheck;
		}
	
		/// <summary>
		/// Toggles the info screen.
		/// </summary>
		private void ToggleInfo ()
		{
		}
}
