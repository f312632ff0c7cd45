using System.Linq;
using UnityEngine;
using Xunit;

// G13 part two: the frog on its spring (special rock) and the rock, the fish and its trampolines, the
// bee bomb (cross candy), and the tripper (dart candy) of the boss levels. Boards as in RuleTests.cs.
public partial class RuleTests
{
	// A frog (tag 11, code 12) jumps every RockCounter moves (1 here) onto a neighbour in its direction
	// or, if that one can't be eaten, onto another eatable neighbour, and eats its candy; the rock (tag
	// 10, code 11) beside it is never eaten. The frog's spring plays its jump.
	[Fact]
	public void G13_TheFrogJumpsOntoANeighbourAndEatsItsCandy()
	{
		Play("950");
		GameObject frog = Cell(6, 6)._Candy;
		GameObject rock = Cell(5, 5)._Candy;
		Assert.Equal("11", frog.tag);
		Assert.Equal("10", rock.tag);
		Animator spring = frog.transform.FindChild("Frog_Spring").GetComponent<Animator>();
		GameObject[,] before = Board();
		Move("2 2 down");
		BlockManager landed = Assert.Single(gp._BlockList.SelectMany(r => r), b => b._Candy == frog);
		Assert.True(landed == Cell(5, 6) || landed == Cell(6, 5), landed._RowID + "_" + landed._ColumnID);
		GameObject eaten = before[landed._RowID, landed._ColumnID];
		Assert.DoesNotContain(gp._BlockList.SelectMany(r => r), b => b._Candy == eaten);
		Assert.Contains("JumpAnim", spring.Triggers);
		Assert.Same(rock, Cell(5, 5)._Candy);
		AssertBoardFull();
	}

	// A fish (ingredient, tag 16, code 49) sits on the board with its Fish_Candy and plays its move animation
	// as it falls. Only the level's exit columns (IngredientExitCol: 6) get a trampoline on their bottom cell,
	// and only there is a fish collected: this one falls to the bottom of column 0 and stays.
	[Fact]
	public void G13_TheFishIsCollectedOnlyOnTheTrampolinesOfTheExitColumns()
	{
		Play("951");
		GameObject fish = Cell(5, 0)._Candy;
		Assert.Equal("16", fish.tag);
		Animator fishAnim = fish.transform.FindChild("Fish_Candy").GetComponent<Animator>();
		BlockManager trampoline = Assert.Single(gp._BlockList.SelectMany(r => r), b => b._Block.FindChild("Fish_Trempoline(Clone)") != null);
		Assert.Same(Cell(6, 6), trampoline);
		Move("5 2 down");
		Assert.Same(fish, Cell(6, 0)._Candy);
		Assert.Contains("FishMoveAnim", fishAnim.Triggers);
		Assert.Equal(2, gp.ingCounter);
		Assert.Equal("2", Text("ObjIng/txt-Count"));
		NoExceptions();
	}

	// The tripper (dart candy, tag 25) of a boss level stays put and counts down as lines are made beside
	// it; at zero it goes and flies at the boss: a small dart (code 93) takes 4% of its health, a big one
	// (94) 2 x 3%. Here the small one (count 1) fires and the big one (count 2) is left at 1.
	[Fact]
	public void G13_ATripperBesideALineCountsDownAndHitsTheBoss()
	{
		Play("952");
		GameObject small = Cell(4, 1)._Candy, big = Cell(3, 3)._Candy;
		Assert.Equal("25", small.tag);
		Assert.Equal("1", small.transform.FindChild("dart/main").GetComponent<TextMesh>().text);
		Assert.Equal("2", big.transform.FindChild("dart/main").GetComponent<TextMesh>().text);
		Move("2 2 down");
		Assert.Equal(96, gp.bossHealthCounter);
		Assert.Same(big, Assert.Single(gp._BlockList.SelectMany(r => r), b => b._Candy.tag == "25")._Candy);
		Assert.Same(big, Cell(3, 3)._Candy);
		Assert.Equal("1", big.transform.FindChild("dart/main").GetComponent<TextMesh>().text);
		// the dart reaches the boss: its health bar goes down as much
		for (float t = 0f; t < 5f && gp.bossHealthCounterForBar == 100; t += Engine.FrameTime)
			Engine.Step();
		Assert.Equal(96, gp.bossHealthCounterForBar);
		AssertBoardFull();
		NoExceptions();
	}

	// The bee bomb (cross candy, tag 20): a good bug whose surprise is 72 leaves a cross of colour 6 where
	// it was each time it moves (every move here). Matched in a line, the cross pops its diagonals. The
	// jelly cells (the diagonal, row 6's 6s and the cells of the move that the 7s keep on the board) hold no
	// plain candy, so the bug never lands there (on 6,2 it would take that move, and the board would be
	// shuffled); the jelly the cross takes off its diagonal shows where it popped.
	[Fact]
	public void G13_TheBugLeavesABeeBombThatPopsItsDiagonals()
	{
		Play("953");
		Assert.Equal("18", Cell(6, 6)._Candy.tag);
		Move("2 2 down");
		GameObject bomb = Cell(6, 6)._Candy;
		Assert.Equal("20", bomb.tag);
		Assert.StartsWith("Candy_6", bomb.name);
		Assert.Equal(43, Cell(4, 4)._BlockType);
		Assert.Equal(43, Cell(5, 5)._BlockType);
		Move("5 5 down");
		// the diagonal's jelly went with its candies
		for (int i = 0; i < 6; i++)
			Assert.Equal(46, Cell(i, i)._BlockType);
		Assert.NotEqual("20", Cell(6, 6)._Candy.tag);
		AssertBoardFull();
	}
}
