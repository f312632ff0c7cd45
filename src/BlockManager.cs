/*
 * Holds one grid cell: its transform, candy object, row and column, two sprites, a type code and
 * links to neighbouring cells. Each init method sets one direction's link and also appends that
 * neighbour to _AdjacentBlocks, so the list follows the order of the calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockManager {
	public BlockManager _LeftDownAdjacentBlock;
	public BlockManager _LeftUpperAdjacentBlock;
	public BlockManager _RightUpperAdjacentBlock;
	public BlockManager _RightDownAdjacentBlock;
	public BlockManager _UpAdjacentBlock;
	public BlockManager _DownAdjacentBlock;
	public BlockManager _RightAdjacentBlock;
	public BlockManager _LeftAdjacentBlock;
	public int _CurrentTurn;
	public GameObject _Candy;
	public Transform _Block;
	public int _RowID;
	public int _ColumnID;
	public tk2dSprite _BlockOuterSprite;
	public tk2dSprite _BlockInnerSprite;
	public int _BlockType;
	public List<int> _PossibleMoves = new List<int> ();
	/// <summary>
	/// Only the four init methods fill this list; calling one of them twice adds the same neighbour
	/// twice.
	/// </summary>
	public List<BlockManager> _AdjacentBlocks = new List<BlockManager>();

	public BlockManager(Transform Block, GameObject Candy, int RowId, int ColumnId, tk2dSprite BlockOuterJelly, tk2dSprite BlockInnerJelly,int BlockType)
	{
		_Block = Block;
		_Candy = Candy;
		_RowID = RowId;
		_BlockOuterSprite = BlockInnerJelly;
		_BlockInnerSprite = BlockOuterJelly;
		_ColumnID = ColumnId;
		_BlockType = BlockType;
		// Random.Range with int arguments excludes the upper bound, so the starting turn is 0 or
		// 1.
		_CurrentTurn = Random.Range (0, 2);
	}
	public void AddParticleEffect()
	{

		// Needs a child named DetroyEffect under _Block, and each of its children must carry a
		// ParticleEmitter, which emits once per call.
		foreach(Transform Child in _Block.FindChild("DetroyEffect"))
		{
			Child.GetComponent<ParticleEmitter> ().Emit ();
		}
			
	}
	public void initUpAdjacentBlock(BlockManager b)
	{
		_UpAdjacentBlock = b;
		_AdjacentBlocks.Add (b);
	}

	public void initDownAdjacentBlock(BlockManager b)
	{
		_DownAdjacentBlock = b;
		_AdjacentBlocks.Add (b);

	}
	public void initLeftAdjacentBlock(BlockManager b)
	{
		_LeftAdjacentBlock = b;
		_AdjacentBlocks.Add (b);

	}
	public void initRightAdjacentBlock(BlockManager b)
	{
		_RightAdjacentBlock = b;
		_AdjacentBlocks.Add (b);

	}
}
