using System.Linq;
using UnityEngine;
using Xunit;

// G10, G11 and G14 in levels 970-977: the item candies (+moves, +time, the dragon's disco ball, timer bombs and the
// ring of bomb balloons), the six-layer and wall-nut blockers, licorice and sticks. The boards are MatchTests' one
// with a second move left at the bottom right ("5 6 down"), so that no shuffle follows the move; item candies of a
// random colour sit where no colour lines up, and a striped candy (tag 2) at (3,0) clears row 3 where they are in it.
public partial class RuleTests
{
	// +moves (tag 7, "+4") and +time (tag 6, "+7") candies give their value when the row they are in is cleared.
	[Fact]
	public void G14_PlusMovesAndPlusTimeCandiesGiveTheirValueWhenCleared()
	{
		Play("970");
		GameObject moves = Cell(3, 6)._Candy;
		Assert.Equal("7", moves.tag);
		Assert.Equal("+4", moves.transform.FindChild("counter").GetComponent<TextMesh>().text);
		Move("2 2 down");
		Boot.Run(1f);
		// one move spent, four given
		Assert.Equal(23 - 1 + 4, gp.moveCounter);
		Assert.Equal("26", Text("txt-moves"));
		Assert.DoesNotContain(gp._BlockList.SelectMany(r => r), b => b._Candy.tag == "7");
		Boot.Stop();

		Play("971");
		Assert.Equal("6", Cell(3, 6)._Candy.tag);
		Assert.Equal("+7", Cell(3, 6)._Candy.transform.GetChild(0).GetComponent<TextMesh>().text);
		int time = gp.timeCounter;
		float start = Time.time;
		Move("2 2 down");
		// the clock ran on meanwhile, one off a second
		Assert.InRange(gp.timeCounter, time + 7 - (int)(Time.time - start) - 1, time + 7);
		Assert.Equal(gp.timeCounter.ToString(), Text("txt-moves"));
		Assert.DoesNotContain(gp._BlockList.SelectMany(r => r), b => b._Candy.tag == "6");
		NoExceptions();
	}

	// Candy code 50 is the dragon's disco ball (tag 17): matched, it flies to the dragon and fills its bar by the
	// episode's share.
	[Fact]
	public void G14_AMatchedDiscoBallFillsTheDragonBar()
	{
		Play("972");
		GameObject ball = Cell(3, 6)._Candy;
		Assert.Equal("17", ball.tag);
		Assert.EndsWith(",Dragon", ball.name);
		Assert.NotNull(ball.transform.FindChild("DiscoBall"));
		Assert.Equal(1f, gp.scaleVal);
		Player.Do("swipe 2 2 down");
		Boot.Run(0.5f);
		Assert.NotNull(GameObject.Find("dragon-ball collection"));
		Settle();
		Boot.Run(1f);
		Assert.Null(GameObject.Find("dragon-ball collection"));
		Assert.InRange(gp.scaleVal, 0.5f, 0.99f);
		Assert.False(gp.onFireBarFull);
		// the bar shows it, and keeps it for the next level
		Assert.Equal(Mathf.FloorToInt(100f - gp.scaleVal * 100f) + "%", GameObject.Find("txt-DragonBar").GetComponent<TextMesh>().text);
		gp.saveDragonBar();
		Assert.Equal(gp.scaleVal, PlayerPrefs.GetFloat("dragonBar"));
		Assert.DoesNotContain(gp._BlockList.SelectMany(r => r), b => b._Candy.tag == "17");
		NoExceptions();
	}

	// A timer bomb (tag 5) counts its 10 moves down and is defused when cleared; a ring of bomb balloons (2x2, 11
	// balloons) next to the line loses one balloon a move.
	[Fact]
	public void G14_TimerBombsCountDownAndTheBalloonRingPopsABalloonAMove()
	{
		Play("973");
		Assert.Equal("5", Cell(3, 5)._Candy.tag);
		GameObject bomb = Cell(6, 2)._Candy;
		Assert.Equal("5", bomb.tag);
		Transform ring = Cell(4, 0)._Block.FindChild("ring");
		TextMesh health = Cell(4, 0)._Block.FindChild("health").GetComponent<TextMesh>();
		Assert.Equal("11", health.text);
		Move("2 2 down");
		Boot.Run(1f);
		Assert.Same(bomb, Cell(6, 2)._Candy);
		Assert.Equal("9", bomb.transform.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Single(gp._BlockList.SelectMany(r => r), b => b._Candy != null && b._Candy.tag == "5");
		Assert.Equal("10", health.text);
		Assert.False(ring.FindChild("group2/bomb11").gameObject.activeSelf);
		Assert.True(ring.FindChild("group2/bomb10").gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("ringBalloonBlast2"));
		Assert.False(gp.gameOver);
		NoExceptions();
	}

	// Next to the line: a six-layer block (35) loses its top balloon, a one-layer block (15) loses its last and
	// becomes a plain cell, a double wall-nut stone (11) cracks to a single one (14), one stone off the objective,
	// and double glass over a bird cracks to single glass.
	[Fact]
	public void G10_SixLayerWallNutAndGlassBlockersLoseALayerNextToAMatch()
	{
		Play("974");
		Assert.Equal(2, gp.stoneCounter);
		Transform six = Cell(4, 0)._BlockOuterSprite.transform.FindChild("sixLayerObj");
		Move("2 2 down");
		Assert.Equal(34, Cell(4, 0)._BlockType);
		Assert.False(six.FindChild("BalloonPink2").gameObject.activeSelf);
		Assert.Contains("start1", six.GetComponent<Animator>().Triggers);
		Assert.Equal(46, Cell(4, 1)._BlockType);
		Assert.Null(Cell(4, 1)._BlockOuterSprite.transform.FindChild("sixLayerObj"));
		Assert.Equal(14, Cell(4, 2)._BlockType);
		Boot.Run(1f);
		Assert.Equal("SingleStoneBlock", Cell(4, 2)._BlockOuterSprite.spriteName);
		Assert.NotNull(GameObject.Find("wallnut particles"));
		Assert.Equal(1, gp.stoneCounter);
		Assert.Equal("1", Text("txt-Count"));
		NoExceptions();
		Boot.Stop();

		// a bird under double glass (29): the first match beside it cracks the glass to half (32), the bird stays
		Play("977");
		Assert.Equal(29, Cell(4, 0)._BlockType);
		Move("2 2 down");
		Assert.Equal(32, Cell(4, 0)._BlockType);
		Transform glass = Cell(4, 0)._Block.FindChild("princess/glass");
		Assert.Equal(0.5f, glass.GetComponent<tk2dSprite>().color.a);
		Assert.NotNull(glass.FindChild("glassObject"));
		Assert.Equal(1, gp.princessCounter);
		NoExceptions();
	}

	// Licorice (tag 8) next to the line breaks; so does a breakable stick on a matched cell. An unbreakable stick
	// between two cells stops the swipe across it.
	[Fact]
	public void G11_LicoriceAndSticksBreakNextToAMatchAndAStickStopsASwap()
	{
		Play("975");
		GameObject licorice = Cell(4, 0)._Candy;
		Assert.Equal("8", licorice.tag);
		GameObject stick = gp.groupOfStick[0]._Stick;
		Move("2 2 down");
		Assert.NotSame(licorice, Cell(4, 0)._Candy);
		Assert.Equal("0", Cell(4, 0)._Candy.tag);
		Assert.Empty(gp.groupOfStick);
		Assert.True(stick == null);
		Assert.True(gp.levelScore >= 75 + 500 + 500, gp.levelScore.ToString());
		Boot.Stop();

		Play("976");
		GameObject[,] before = Board();
		int moves = gp.moveCounter;
		Assert.Equal("", Player.Do("swipe 2 2 down"));
		Boot.Run(1f);
		Assert.Same(before[2, 2], Cell(2, 2)._Candy);
		Assert.Same(before[3, 2], Cell(3, 2)._Candy);
		Assert.Equal(moves, gp.moveCounter);
		Assert.Equal(0, gp.levelScore);
		NoExceptions();
	}
}
