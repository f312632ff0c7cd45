using System.Linq;
using UnityEngine;
using Xunit;

// G15, the moving board, and G9's bird and ingredient objectives (Levels/Level-960 up).
public partial class RuleTests
{
	// Level 960: row 6 runs left after every move; its first candy goes and a new one comes in at the right end.
	// Level 961: column 6 runs down every second move: after the first the air blows along it, after the second it moves.
	[Fact]
	public void G15_ConveyorRowsAndColumnsMoveOnTheirIntervalAfterTheAirBlows()
	{
		Play("960");
		GameObject[,] before = Board();
		Move("2 2 down");
		for (int c = 0; c < 6; c++)
			Assert.Same(before[6, c + 1], Cell(6, c)._Candy);
		Assert.DoesNotContain(before[6, 0], gp._BlockList.SelectMany(r => r).Select(b => b._Candy));
		Assert.Equal("light-disable", GameObject.Find("GamePlay/Board/lightingRow6/light1").GetComponent<tk2dSprite>().spriteName);
		AssertBoardFull();
		Boot.Stop();

		Play("961");
		before = Board();
		Move("2 2 down");
		// the air comes on with the lights blinking one by one
		Boot.Run(0.5f);
		for (int r = 0; r < 7; r++)
			Assert.Same(before[r, 6], Cell(r, 6)._Candy);
		Transform lighting = GameObject.Find("GamePlay/Board/lightingCol6").transform;
		Assert.NotNull(lighting.FindChild("lightingAnim4"));
		Assert.NotNull(GameObject.Find("machine air"));
		Move("5 5 down");
		for (int r = 2; r < 6; r++)
			Assert.Same(before[r, 6], Cell(r + 1, 6)._Candy);
		Assert.DoesNotContain(before[6, 6], gp._BlockList.SelectMany(r => r).Select(b => b._Candy));
		Assert.Null(lighting.FindChild("lightingAnim1"));
		AssertBoardFull();
	}

	// Level 962: no fish on the board, so the first candy that falls in becomes one (FromTop 33).
	// Level 963: the fish falls to the bottom row, is collected and the level is won.
	[Fact]
	public void G9_AFishDropsFromTheTopAndIsCollectedAtTheBottom()
	{
		Play("962");
		Assert.Equal("2", Text("ObjIng/txt-Count"));
		Move("2 2 down");
		BlockManager fish = Assert.Single(gp._BlockList.SelectMany(r => r), b => b._Candy.tag == "16");
		Assert.Equal(0, fish._RowID);
		Assert.InRange(fish._ColumnID, 0, 2);
		// the one fish of the level has come: the list is done with
		Assert.Empty(gp.topCounts);
		Boot.Stop();

		Play("963");
		Assert.Equal("16", Cell(5, 0)._Candy.tag);
		Move("5 2 down");
		Assert.Equal(0, gp.ingCounter);
		Assert.Empty(gp._BlockList.SelectMany(r => r).Where(b => b._Candy.tag == "16"));
		UntilResult();
		Assert.True(gp.sugerCrushComplete);
		NoExceptions();
	}

	// Level 964: two birds, one under row 3 (two cells) and one at (6,6); a line beside a bird frees it.
	[Fact]
	public void G9_ABirdIsFreedByALineBesideItAndTheLastOneWinsTheLevel()
	{
		Play("964");
		Assert.Equal("2", Text("ObjPrincess/txt-Count"));
		Move("2 2 down");
		// the line's points and 500 for each of the freed bird's two cells (more if the refills line up)
		Assert.True(gp.levelScore >= 2575, gp.levelScore.ToString());
		Assert.Equal(1, gp.princessCounter);
		Assert.Equal("1", Text("ObjPrincess/txt-Count"));
		Move("5 5 down");
		Assert.Equal(0, gp.princessCounter);
		UntilResult();
		Assert.True(gp.sugerCrushComplete);
		NoExceptions();
	}
}
