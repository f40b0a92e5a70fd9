using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Checks for the blocks and how to manage them
/// </summary>
public class BlockManager : MonoBehaviour
{
		[SerializeField]
		private Material m_IronMat;
		[SerializeField]
		private Material m_CopperMat;
		[SerializeField]
		private Material m_LeadMat;
		[SerializeField]
		private Material m_TinMat;
		[SerializeField]
		private Material m_SilverMat;
		[SerializeField]
		private Material m_MercuryMat;
		[SerializeField]
		private Material m_GoldMat;
		[SerializeField]
		private Material m_BronzeMat;
		[SerializeField]
		private Material m_AmalgamMat;
		[SerializeField]
		private Slider m_GoldPercent;
		[SerializeField]
		private ParticleSystem m_Finish;


		private int m_GoldAmount;

		// singleton
		private static BlockManager m_This;

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static BlockManager Instance {
				get {
						if (m_This == null) {
								GameObject go = GameObject.FindGameObjectWithTag ("GameController");
								m_This = go.GetComponent<BlockManager> ();
						}
						return m_This;
				}
		}

		/// <summary>
		/// Adds to blocks total.
		/// </summary>
		public void AddToBlocksTotal ()
		{
				// The slider's max tracks the number of blocks in play and its value tracks gold
				// blocks, so a full slider means every block is gold.
				m_GoldPercent.maxValue += 1;
		}

		/// <summary>
		/// Removes from blocks total.
		/// </summary>
		public void RemoveFromBlocksTotal ()
		{
				m_GoldPercent.maxValue -= 1;
		}

		/// <summary>
		/// Processes the connection.
		/// </summary>
		/// <param name="block1">Block1.</param>
		/// <param name="block2Obj">Block2 object.</param>
		public void ProcessConnection (BaseBlock block1, GameObject block2Obj)
		{
				// block2Obj may be any rigidbody's object; objects without a BaseBlock are
				// ignored.
				BaseBlock block2 = block2Obj.GetComponent<BaseBlock> ();
				if (block2 != null) {
						// connect the blocks
						if (!block1.ConnectionsContains (block2)) {
								block1.AddConnection (block2);
						}
						if (!block2.ConnectionsContains (block1)) {
								block2.AddConnection (block1);
						}

						// if the same type, enable transmutation!
						if (block1.Type == block2.Type) {
								block1.CanTransmute = true;
								block2.CanTransmute = true;
						}
				}
		}

		/// <summary>
		/// Transmute the specified block.
		/// </summary>
		/// <param name="block">Block.</param>
		public void Transmute (BaseBlock block)
		{
				// don't bother if we can't transmute this
				if (!block.CanTransmute) {
						return;
				}
		
				bool isBronze = false;
				if (block.Type == BlockType.Copper || block.Type == BlockType.Tin) {
						isBronze = true;
				}
		
				bool isAmalgam = false;
				if (block.Type == BlockType.Mercury) {
						isAmalgam = true;
				}

				bool isBronzeCheck = false;
				bool isAmalgamCheck = false;
				bool isOthersCheck = false;
		
				// A neighbour of the same type is advanced at once. An alloy match breaks the
				// scan, so same-type neighbours listed before it have already advanced and later
				// ones are not checked.
				foreach (BaseBlock conBlock in block.GetConnections()) {
						if (conBlock.Type == block.Type) {
								// we found the same type, change type here
								SetNextBlockType (conBlock);
								isOthersCheck = true;
						} else {
								// check for Bronze creation if we're Copper or Tin
								if (isBronze) {
										// Copper+Copper or Tin+Tin never reach here, because same
										// types take the branch above. Only Copper touching Tin
										// starts Bronze.
										if (conBlock.Type == BlockType.Copper || conBlock.Type == BlockType.Tin) {
												// we found a connection!
												isBronzeCheck = true;
												break;
										}
								}
								// check for Amalgam creation if we're Mercury
								if (isAmalgam) {
										// check to make sure we're not mercury and not iron
										if (conBlock.Type != BlockType.Mercury && conBlock.Type != BlockType.Iron) {
												// we found a connection!
												isAmalgamCheck = true;
												break;
										}
								}

						}
				}
		
				// Bronze wins over Amalgam, which wins over plain advancement. Only one alloy flag
				// can be set, since a block cannot be both Copper/Tin and Mercury.
				if (isBronzeCheck) {
						// create Bronze everywhere!
						foreach (BaseBlock conBlock in block.GetConnections()) {
								// Gold neighbours are kept; every other neighbour, iron and
								// mercury included, becomes Bronze.
								if (conBlock.Type != BlockType.Gold) {
										SetBlockType (conBlock, BlockType.Bronze);
								}
						}
						SetBlockType (block, BlockType.Bronze);
				} else if (isAmalgamCheck) {
						// create Amalgam everywhere!
						foreach (BaseBlock conBlock in block.GetConnections()) {
								if (conBlock.Type != BlockType.Iron) {
										// Gold turned to Amalgam is taken off the tally here,
										// because SetBlockType does not lower it.
										if (conBlock.Type == BlockType.Gold) {
												RemoveGold ();
										}
										SetBlockType (conBlock, BlockType.Amalgam);
								}
						}
						SetBlockType (block, BlockType.Amalgam);
				} else if (isOthersCheck) {
						// increase the blocks normally
						SetNextBlockType (block);
				}
		
				// The block stays transmutable only if it had a same-type neighbour; forming an
				// alloy clears the flag.
				block.CanTransmute = isOthersCheck;
		}
	
		/// <summary>
		/// Removes the gold.
		/// </summary>
		public void RemoveGold ()
		{
				// Used when gold is lost to amalgam or destruction. The board can no longer be all
				// gold, so the finish effect stops.
				m_GoldPercent.value -= 1;
				m_Finish.Stop ();
		}

		/// <summary>
		/// Sets the next type of the block.
		/// </summary>
		/// <param name="block">Block.</param>
		public void SetNextBlockType (BaseBlock block)
		{
				// if we're gold, bronze or amalgam, nothing can be done
				if (block.Type != BlockType.Gold && block.Type != BlockType.Bronze && block.Type != BlockType.Amalgam) {
						// Only Iron..Mercury step forward, Mercury stepping to Gold. Gold, Bronze
						// and Amalgam never change here.
						SetBlockType (block, block.Type + 1);
				}
		}

		/// <summary>
		/// Sets the type of the block.
		/// </summary>
		/// <param name="block">Block.</param>
		/// <param name="type">Type.</param>
		public void SetBlockType (BaseBlock block, BlockType type)
		{
				// A type not listed, such as None, changes nothing but still runs CheckComplete.
				switch (type) {
				case BlockType.Iron:
						block.Type = BlockType.Iron;
						block.renderer.material = m_IronMat;
						break;
				case BlockType.Copper:
						block.Type = BlockType.Copper;
						block.renderer.material = m_CopperMat;
						break;
				case BlockType.Lead:
						block.Type = BlockType.Lead;
						block.renderer.material = m_LeadMat;
						break;
				case BlockType.Tin:
						block.Type = BlockType.Tin;
						block.renderer.material = m_TinMat;
						break;
				case BlockType.Silver:
						block.Type = BlockType.Silver;
						block.renderer.material = m_SilverMat;
						break;
				case BlockType.Mercury:
						block.Type = BlockType.Mercury;
						block.renderer.material = m_MercuryMat;
						break;
				case BlockType.Gold:
						block.Type = BlockType.Gold;
						block.renderer.material = m_GoldMat;
						block.particleSystem.Play ();
						// Each call with Gold adds one to the tally, whatever the block's previous
						// type.
						m_GoldAmount++;
						m_GoldPercent.value += 1;
						if (m_GoldPercent.value == m_GoldPercent.maxValue) {
								m_Finish.Play ();
						}
						break;
				case BlockType.Bronze:
						block.Type = BlockType.Bronze;
						block.renderer.material = m_BronzeMat;
						break;
				case BlockType.Amalgam:
						block.Type = BlockType.Amalgam;
						block.renderer.material = m_AmalgamMat;
						// The gold tally is lowered by the caller through RemoveGold, not here.
						block.particleSystem.Stop ();
						break;
				}
				CheckComplete ();
		}

		/// <summary>
		/// Checks to see if we're complete!
		/// </summary>
		public void CheckComplete ()
		{
				// maxValue > 0 stops an empty board (0 of 0) from counting as complete.
				if (m_GoldPercent.value >= m_GoldPercent.maxValue && m_GoldPercent.maxValue > 0) {
						m_Finish.Play ();
				} else {
						m_Finish.Stop ();
				}
		}
}
