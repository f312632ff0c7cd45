/*
 * Pairs a grid block with a list of integer match indices, storing both references as passed.
 */
using UnityEngine;
using System.Collections.Generic;


public class BlockprobabilityManager {

	public BlockManager Block;
	public List<int> ProbabilityMatchIndex;


	public BlockprobabilityManager(BlockManager _Block,List<int> _ProbabilityMatchIndex)
	{
		Block = _Block;
		ProbabilityMatchIndex = _ProbabilityMatchIndex;
	}
}
