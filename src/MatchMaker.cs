/*
 * Groups a block, the block it swaps with, and the blocks a match would include; the constructor
 * replaces the initial empty list with the one passed in.
 */
using UnityEngine;
using System.Collections.Generic;
public class MatchMaker{
	public BlockManager	CurrentBlock;
	public BlockManager	SwapingBlock;
	public List<BlockManager> MatchingBlocks = new List<BlockManager>();


	public MatchMaker(BlockManager _CurrentBlock,BlockManager _SwapingBlock, List<BlockManager> _MatchingBlocks)
	{
		CurrentBlock = _CurrentBlock;
		SwapingBlock = _SwapingBlock;
		MatchingBlocks = _MatchingBlocks;
	}
}
