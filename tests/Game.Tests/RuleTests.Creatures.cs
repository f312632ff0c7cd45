using System.Linq;
using UnityEngine;
using Xunit;

// G13, part one: the beetles (good and bad), the eggs they hatch from, the spider and the balloon-eater, each on the
// board of MatchTests ("swipe 2 2 down" makes a line in row 3, columns 0-2; where a second move is needed, "swipe 6 2 up"
// makes one in row 5, columns 0-2).
public partial class RuleTests
{
	GameObject[] Candies() { return gp._BlockList.SelectMany(r => r).Select(b => b._Candy).ToArray(); }

	// Both beetles move after their interval (one move here) onto a balloon of the board and leave their item on the cell
	// they left: the good one a wrapped balloon (its surprise 17), the bad one a double stone (its surprise 3).
	[Fact]
	public void G13_BeetlesFlyToABalloonAndLeaveTheirItemBehind()
	{
		Play("942");
		GameObject angel = Cell(0, 6)._Candy, devil = Cell(6, 6)._Candy;
		Assert.Equal("18", angel.tag);
		Assert.EndsWith(",bugP", angel.name);
		Assert.EndsWith(",bugN", devil.name);
		Assert.Equal(0, gp.stoneCounter);
		Move("2 2 down");
		Boot.Run(2f);
		Assert.Contains(angel, Candies());
		Assert.Contains(devil, Candies());
		Assert.Equal("3", Cell(0, 6)._Candy.tag);
		Assert.Equal(11, Cell(6, 6)._BlockType);
		Assert.Equal(2, gp.stoneCounter);
		NoExceptions();
	}

	// An egg hit by a line next to it loses its top; hit again, the beetle hatches out of it.
	[Fact]
	public void G13_EggsHitTwiceHatchTheirBeetles()
	{
		Play("943");
		GameObject devilEgg = Cell(4, 0)._Candy, angelEgg = Cell(4, 1)._Candy;
		Assert.Equal("19", angelEgg.tag);
		Assert.EndsWith(",eggP", angelEgg.name);
		Assert.EndsWith(",eggN", devilEgg.name);
		Move("2 2 down");
		Assert.Equal("19", angelEgg.tag);
		Assert.True(angelEgg.transform.FindChild("Angle/positive-egg shell").gameObject.activeSelf);
		Assert.True(devilEgg.transform.FindChild("Devil/negative-egg shell").gameObject.activeSelf);
		Move("6 2 up");
		Assert.Equal("18", angelEgg.tag);
		Assert.EndsWith(",bugP", angelEgg.name);
		Assert.Equal("18", devilEgg.tag);
		Assert.EndsWith(",bugN", devilEgg.name);
		NoExceptions();
	}

	// A beetle hit in two moves in a row flies off the board: the bad one is worth 5000.
	[Fact]
	public void G13_ABeetleHitInTwoMovesInARowFliesOff()
	{
		Play("944");
		GameObject devil = Cell(4, 1)._Candy;
		Move("2 2 down");
		Assert.Equal("1", devil.transform.FindChild("damage").GetComponent<TextMesh>().text);
		Move("6 2 up");
		Boot.Run(1f);
		Assert.DoesNotContain(",bugN", devil.name);
		Assert.DoesNotContain(Candies(), c => c.tag == "18");
		Assert.True(gp.levelScore >= 5000, gp.levelScore.ToString());
		NoExceptions();
	}

	// Level 102 of the map teaches the bad beetle: when its egg (5,3) hatches, the tutorial (HelpDevil) dims the board and
	// says what it does; its OK sends the beetle to (7,1), leaving a double jelly on the cell it left; the move after brings
	// the beetle's video.
	[Fact]
	public void G13_Level102TeachesTheBadBeetleWhenItHatches()
	{
		Play("102");
		GameObject egg = Cell(5, 3)._Candy;
		Assert.EndsWith(",eggN", egg.name);
		Move("3 3 down");
		Move("7 1 right");
		Assert.EndsWith(",bugN", egg.name);
		Boot.Run(3f);
		Assert.Equal("Bad beetles lock balloons. Pop them quickly!", GameObject.Find("HelpBug/HelpBox2(Clone)/HelpText").GetComponent<TextMesh>().text);
		Assert.Equal("", Player.Do("tap btnPurple(Clone)"));
		Boot.Run(3f);
		Assert.Null(GameObject.Find("HelpBug"));
		Assert.Equal(3, gp.helpDevilStage);
		Assert.Same(egg, Cell(7, 1)._Candy);
		Assert.Equal(42, Cell(5, 3)._BlockType);

		// the next move brings the beetle's video; its OK comes after the demo
		Move("3 5 right");
		Boot.Run(1f);
		Assert.Equal("Match balloons next to the bad beetle to get rid of it.", GameObject.Find("HelpVideoNegBug/HelpBox5(Clone)/HelpText").GetComponent<TextMesh>().text);
		Boot.Run(10f);
		Assert.Equal("", Player.Do("tap btnPurple(Clone)"));
		Boot.Run(2f);
		Assert.Null(GameObject.Find("HelpVideoNegBug"));
		Assert.Null(gp.GetComponent<HelpVideoNegBug>());
		NoExceptions();
	}

	// The spider moves after its interval (one move) and webs the 2x2 cells from the one it left (its surprise 0).
	[Fact]
	public void G13_TheSpiderWebsTheCellsItLeaves()
	{
		Play("945");
		GameObject spider = Cell(0, 5)._Candy;
		Assert.Equal("18", spider.tag);
		Move("2 2 down");
		Boot.Run(2f);
		Assert.Contains(spider, Candies());
		Assert.NotSame(spider, Cell(0, 5)._Candy);
		foreach (BlockManager b in new[] { Cell(0, 5), Cell(0, 6), Cell(1, 5), Cell(1, 6) })
			Assert.Equal(49, b._BlockType);
		NoExceptions();
	}

	// The balloon-eater loses a point of its health (4) to a line next to it, then eats a balloon next to it.
	[Fact]
	public void G13_TheBalloonEaterLosesHealthToALineAndEatsANeighbour()
	{
		Play("946");
		GameObject eater = Cell(4, 1)._Candy;
		Assert.Equal("24", eater.tag);
		Move("2 2 down");
		Boot.Run(2f);
		Assert.Equal("3", eater.transform.FindChild("health").GetComponent<TextMesh>().text);
		Assert.False(eater.transform.FindChild("balloonEaterHealth/4").gameObject.activeSelf);
		BlockManager now = gp._BlockList.SelectMany(r => r).Single(b => b._Candy == eater);
		Assert.NotSame(Cell(4, 1), now);
		Assert.True(System.Math.Abs(now._RowID - 4) <= 1 && System.Math.Abs(now._ColumnID - 1) <= 1);
		NoExceptions();
	}
}
