/*
 * On InitAction, switches blocks to m_targetBlockType and records each block's previous type in a
 * hashtable, and FinishAction switches the recorded blocks back. The blocks are either every block
 * in LevelControl.s_blocksPool, the children of m_targetBlocksParent, or the single m_targetBlock,
 * checked in that order. The changes are staggered through a coroutine, and each one plays a
 * change sound at the block. m_changed records whether a change is currently applied.
 */
using UnityEngine;
using System.Collections;

public class BlocksTypeChanger : DefaultAction {

	//this script is attached to Blocks_Auto_Type_Changer object in levels
	
	private bool m_changed;
	/// <summary>
	/// Keyed by block GameObject, holding the type the block had before the last change. Entries
	/// are overwritten on a repeat change and never removed.
	/// </summary>
	private Hashtable m_initialBlockTypes;
	
	public BlockControl.blockTypesEnum m_targetBlockType;
	
	public bool m_changeAllBlocks = true;
	public GameObject m_targetBlock;
	public GameObject m_targetBlocksParent;
	public bool m_onOffMode = false;
	

	// Use this for initialization
	void Start () {
	
		m_changed = false;
		m_initialBlockTypes = new Hashtable();
	}
	
	public override void InitAction()
	{
		// In on/off mode, a repeat InitAction first reverts the previous change before applying
		// again.
		if(m_onOffMode)
		if(m_changed)
				FinishAction();
		
		LevelControl.s_blocksPool.Reverse();
		
		// The nth block that actually changes waits 0.025·n s, so 40 blocks finish at 1.0 s.
		// Blocks already of the target type don't add to the count.
		int count =0;
		//go trough each block in current level
		if(m_changeAllBlocks)
		{
				foreach (GameObject block in LevelControl.s_blocksPool) {
					
						if(block.GetComponent<BlockControl>().GetBlockType() != m_targetBlockType)
						{
							// An existing entry is overwritten so it holds the type from just
							// before this change.
							if(m_initialBlockTypes.ContainsKey(block) )
								m_initialBlockTypes[block] = block.GetComponent<BlockControl>().GetBlockType(); //save initial block type
							else
								m_initialBlockTypes.Add(block, block.GetComponent<BlockControl>().GetBlockType()); //save initial block type
				
							count++;
							StartCoroutine(ChangeBlockTypeAfterDelay(block, m_targetBlockType, 0.025f*count));
					 }
				}
			} else if(m_targetBlocksParent != null){
			
				foreach (Transform child in m_targetBlocksParent.transform) {
					GameObject block = child.gameObject;
					
			
					if(block.GetComponent<BlockControl>().GetBlockType() != m_targetBlockType)
					{
						if(m_initialBlockTypes.ContainsKey(block) )
							m_initialBlockTypes[block] = block.GetComponent<BlockControl>().GetBlockType(); //save initial block type
						else
							m_initialBlockTypes.Add(block, block.GetComponent<BlockControl>().GetBlockType()); //save initial block type
			
						count++;
						StartCoroutine(ChangeBlockTypeAfterDelay(block, m_targetBlockType, 0.025f*count));
					}
				}
			
			}else if(m_targetBlock != null)
			{
				GameObject block = m_targetBlock;
				if(block.GetComponent<BlockControl>().GetBlockType() != m_targetBlockType)
				{
					if(m_initialBlockTypes.ContainsKey(block) )
						m_initialBlockTypes[block] = block.GetComponent<BlockControl>().GetBlockType(); //save initial block type
					else
						m_initialBlockTypes.Add(block, block.GetComponent<BlockControl>().GetBlockType()); //save initial block type
		
					// A single block needs no stagger, so it changes with a delay of 0.
					StartCoroutine(ChangeBlockTypeAfterDelay(block, m_targetBlockType, 0f));
				}
			}
		
		
	
		m_changed = true;
	}
	
	public override void FinishAction()
	{
		LevelControl.s_blocksPool.Reverse();
		
		int count =0;
		//go trough each block in current level
		if(m_changeAllBlocks)
		{
			foreach (GameObject block in LevelControl.s_blocksPool) {
			
						// Only recorded blocks whose current type differs from the saved one are
						// restored.
						if(m_initialBlockTypes.ContainsKey(block) && block.GetComponent<BlockControl>().GetBlockType() != (BlockControl.blockTypesEnum)m_initialBlockTypes[block] )
						{
							count ++;
							StartCoroutine(ChangeBlockTypeAfterDelay(block, (BlockControl.blockTypesEnum)m_initialBlockTypes[block], 0.025f*count));
						}
			}
		
		}else if(m_targetBlocksParent != null){
		
			foreach (Transform child in m_targetBlocksParent.transform) {
				GameObject block = child.gameObject;
				
				if(m_initialBlockTypes.ContainsKey(block) && block.GetComponent<BlockControl>().GetBlockType() != (BlockControl.blockTypesEnum)m_initialBlockTypes[block] )
				{
					count ++;
					StartCoroutine(ChangeBlockTypeAfterDelay(block, (BlockControl.blockTypesEnum)m_initialBlockTypes[block], 0.025f*count));
				}
			}
			
		}else if(m_targetBlock != null)
			{
				GameObject block = m_targetBlock;
				if(m_initialBlockTypes.ContainsKey(block) && block.GetComponent<BlockControl>().GetBlockType() != (BlockControl.blockTypesEnum)m_initialBlockTypes[block] )
				{							
					StartCoroutine(ChangeBlockTypeAfterDelay(block, (BlockControl.blockTypesEnum)m_initialBlockTypes[block], 0f));
				}
			}
		
		m_changed = false;
	}
	
	//change block type after delay
	IEnumerator ChangeBlockTypeAfterDelay(GameObject block, BlockControl.blockTypesEnum p_type, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// The sound plays only after the type is set, at the block's position.
		block.GetComponent<BlockControl>().SetBlockType(p_type);
		GameplayManagerScript.mInstance.gameObject.GetComponent<SoundsManager>().PlayBlockChangeSound(block.transform.position);
	}
}
