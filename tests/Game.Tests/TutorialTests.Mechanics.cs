/*
 * Plays the guided tutorial of each later mechanic through the host, one level per test. Play
 * boots a fresh data folder, seeds Random with 7 and sorts the refill pool, so the scripted swipes
 * and taps meet the same board on every run. Text and Shows step frames for up to 15 simulated
 * seconds until a box appears, Do drives the board, and the stage fields on GamePlay are checked
 * between moves. Ended checks that the tutorial's object is gone and its component is off
 * GamePlay. Every test ends by requiring Engine.Exceptions to be empty, and Dispose stops the
 * engine and deletes the data folder after each test.
 */
using System;
using UnityEngine;
using Xunit;

// The guided tutorials of the later mechanics (part B of H1): each starts when its level opens, dims the
// board, shows its box and hand, waits for the move it asks for and ends.
public partial class TutorialTests
{
	[Fact]
	public void H1_LevelOneThirtySixTeachesTheLayeredBlocks()
	{
		// Play returns after three seconds of frames, so the first box may still be on its way;
		// Text waits for it rather than failing at once.
		GamePlay gp = Play("136");
		Assert.Equal("Pop balloons next to a layered block to remove one layer.", Text("HelpSixLayer/HelpBox2(Clone)/HelpText"));
		// blackBg is the dimmed backdrop, and Hand(Clone) is the pointer; both must sit under the
		// tutorial's root while its first box is up.
		Assert.NotNull(GameObject.Find("HelpSixLayer/blackBg"));
		Assert.NotNull(GameObject.Find("HelpSixLayer/Hand(Clone)"));
		Do("swipe 1 4 right", "wait 4");
		Assert.Equal("Remove every layer to clear the block.", Text("HelpSixLayer/HelpBox1(Clone)/HelpText"));
		Do("swipe 1 5 down", "wait 4");
		Ended<HelpSixLayer>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelOneNinetySixTeachesTheRocket()
	{
		GamePlay gp = Play("196");
		Assert.Equal("Pop balloons next to the rocket base to launch rockets.", Text("HelpRocket/HelpBox2(Clone)/HelpText"));
		Assert.NotNull(GameObject.Find("HelpRocket/HandAnim(Clone)"));
		Do("tap " + Cell(3, 4), "wait 3");
		Assert.Equal("Rockets clear a whole line when they fly.", Text("HelpRocket/HelpBox(Clone)/HelpText"));
		// The two-second wait lets the OK button appear before the tap; TapOk would instead poll
		// until the button has finished growing in.
		Do("wait 2", "tap btnPurple(Clone)", "wait 1");
		Ended<HelpRocket>(gp);
		// the raised tile and balloon below the rocket go back down with the board
		Assert.Equal(0f, gp._BlockList[4][4]._Block.localPosition.z);
		// Both the tile and the balloon are checked, because each can be raised on its own.
		Assert.Equal(0f, gp._BlockList[4][4]._Candy.transform.localPosition.z);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelTwoSeventyOneTeachesTheBigBomb()
	{
		GamePlay gp = Play("271");
		Assert.Equal("Match balloons next to the big bomb to defuse it.", Text("HelpBigBomb/HelpBox1(Clone)/HelpText"));
		Do("swipe 3 0 right", "wait 4");
		Assert.Equal("Defuse the bomb before its counter reaches zero!", Text("HelpBigBomb/HelpBox1(Clone)/HelpText"));
		Do("swipe 5 3 down", "wait 4");
		Ended<HelpBigBomb>(gp);
		Assert.Empty(Engine.Exceptions);
	}
	[Fact]
	public void H1_LevelOneHundredThreeTeachesTheBirdUnderGlass()
	{
		GamePlay gp = Play("103");
		Assert.Equal("Pop the balloons on the glass to free the bird underneath.", Text("HelpGlassBreak/HelpBox2(Clone)/HelpText"));
		Assert.NotNull(GameObject.Find("HelpGlassBreak/Hand(Clone)"));
		Do("swipe 2 4 up", "wait 4");
		Ended<HelpGlassBreak>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelOneHundredFourTeachesTheColourBlast()
	{
		GamePlay gp = Play("104");
		Assert.Equal("The colour blast pops all balloons of one colour.", Text("HelpColorBlast/HelpBox2(Clone)/HelpText"));
		Do("swipe 4 6 down", "wait 4");
		// Stage 2 shows that the first swipe was accepted. The stage drops back to 0 once the
		// tutorial ends.
		Assert.Equal(2, gp.helpColorBlastStage);
		Assert.Equal("Match it to pop every balloon of its colour.", Text("HelpColorBlast/HelpBox1(Clone)/HelpText"));
		Do("swipe 7 6 down", "wait 4");
		Ended<HelpColorBlast>(gp);
		Assert.Equal(0, gp.helpColorBlastStage);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelOneHundredTenTeachesTheBreakableObjects()
	{
		GamePlay gp = Play("110");
		Assert.Equal("Pop balloons next to the objects to break them.", Text("HelpObjectBreak/HelpBox2(Clone)/HelpText"));
		Do("swipe 1 3 down", "wait 4");
		Ended<HelpObjectBreak>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelOneHundredThirteenTeachesTheStripeAndBombSwap()
	{
		GamePlay gp = Play("113");
		Assert.Equal("Swap a striped balloon with a bomb balloon for a huge blast.", Text("HelpMatchSpecialWrap/HelpBox(Clone)/HelpText"));
		Do("swipe 3 3 right", "wait 6");
		// The six-second wait covers the cascade of the combined blast before helpMatchSpecialWrap
		// reads 2.
		Assert.Equal(2, gp.helpMatchSpecialWrap);
		// Shows searches the whole Player.Show() output, so it finds this text whichever box holds
		// it.
		Assert.True(Shows("Combine special balloons for even bigger effects."));
		Do("tap btnPurple(Clone)", "wait 1");
		Ended<HelpMatchSpecialWrap>(gp);
		Assert.Empty(Engine.Exceptions);
	}
	// The demo boxes: each plays its animation, and OK (which grows in after the demo starts) closes it.
	[Theory]
	[InlineData("114", "HelpVideo2", "Match balloons on the honeycomb to clear it.")]
	[InlineData("115", "HelpVideo4", "Match the balloon to release the hook.")]
	[InlineData("116", "HelpVideoDart", "Slime")]
	public void H1_TheDemoBoxesShowAndOkClosesThem(string level, string help, string text)
	{
		// help is both the name of the root object and the name of the component type. Because the
		// type is only known as a string, the checks after OK compare names instead of using
		// Ended<T>.
		GamePlay gp = Play(level);
		Assert.Equal(text, Text(help + "/HelpBox2(Clone)/HelpText"));
		Do("wait 3", "tap btnPurple(Clone)", "wait 1");
		Assert.Null(GameObject.Find(help));
		Assert.DoesNotContain(gp.GetComponents<MonoBehaviour>(), m => m.GetType().Name == help);
		// Once OK has closed the demo, the board must take swipes again.
		Assert.True(gp.canBeSwiped());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelOneHundredSeventeenTeachesTheClownsAttack()
	{
		GamePlay gp = Play("117");
		Assert.True(Shows("The clown attacks every few moves!"));
		// the clown attacks after every second move; his first blocker lands on 5_1
		Do("swipe 5 2 down", "wait 4", "swipe 0 5 down", "wait 8");
		// After two moves the clown's attack has moved the tutorial to stage 2, and the hand
		// points at the cell to match next to.
		Assert.Equal(2, gp.helpBossAttackStage);
		Assert.True(Shows("He drops blockers on the board. Match next to them to clear them."));
		Assert.NotNull(GameObject.Find("HelpBossAttack/Hand(Clone)"));
		Do("swipe 3 4 right", "wait 4");
		Assert.True(Shows("Keep hitting the clown to win!"));
		Do("swipe 2 4 up", "wait 4");
		Ended<HelpBossAttack>(gp);
		Assert.Empty(Engine.Exceptions);
	}
	[Fact]
	public void H1_LevelOneHundredNineTeachesTheToys()
	{
		GamePlay gp = Play("109");
		Assert.Equal("Pop balloons next to the toy to collect it.", Text("HelpMatchToy/HelpBox1(Clone)/HelpText"));
		Do("swipe 1 4 down", "wait 4");
		Assert.Equal(2, gp.helpMatchToyStage);
		Do("swipe 1 5 right", "wait 4");
		Assert.Equal(3, gp.helpMatchToyStage);
		Assert.True(Shows("Collect all the toys to complete the level."));
		Do("tap " + Cell(3, 5), "wait 2");
		Ended<HelpMatchToy>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelOneHundredTwelveTeachesThePlusBlock()
	{
		GamePlay gp = Play("112");
		// Level 112 opens with only the hand; the first text box appears after the first swipe.
		Assert.NotNull(GameObject.Find("HelpMatchPlusPower/Hand(Clone)"));
		Do("swipe 2 3 down", "wait 4");
		Assert.Equal("Match balloons next to the plus block.", Text("HelpMatchPlusPower/HelpBox1(Clone)/HelpText"));
		Do("wait 2", "tap btnPurple(Clone)", "wait 2");
		Assert.Equal("The plus block gives you extra moves.", Text("HelpMatchPlusPower/HelpBox1(Clone)/HelpText"));
		// The tap on the plus block at 2_3 is what moves the tutorial to stage 3.
		Do("tap " + Cell(2, 3), "wait 3");
		Assert.Equal(3, gp.helpMatchPlusPowerStage);
		Assert.Equal("Use plus blocks to finish the level.", Text("HelpMatchPlusPower/HelpBox1(Clone)/HelpText"));
		Do("swipe 3 3 down", "wait 3");
		Ended<HelpMatchPlusPower>(gp);
		Assert.Empty(Engine.Exceptions);
	}
	[Fact]
	public void H1_LevelOneHundredFiveTeachesTheTeddy()
	{
		GamePlay gp = Play("105");
		Assert.Equal("Collect the teddies by popping balloons around them.", Text("HelpTeddy/HelpBox2(Clone)/HelpText"));
		// each tap on the teddy turns it to the next colour; the third and the fifth move the help on
		for (int tap = 1; tap <= 5; tap++)
			Do("tap " + Cell(2, 2), "wait 2");
		// The loop makes exactly five taps. Stage 6 and tag "22" are the result of that count, so
		// changing it changes both checks.
		Assert.Equal(6, gp.helpTeddyStage);
		Assert.Equal("22", gp._BlockList[2][2]._Candy.tag);
		Assert.Equal("The teddy changes colour after every move.", Text("HelpTeddy/HelpBox1(Clone)/HelpText"));
		Do("swipe 2 2 down", "wait 4");
		Assert.Equal("Match the teddy with balloons of its colour.", Text("HelpTeddy/HelpBox1(Clone)/HelpText"));
		Do("swipe 3 4 down", "wait 3");
		Ended<HelpTeddy>(gp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelOneHundredSixShowsTheTeddiesAndOkEndsIt()
	{
		GamePlay gp = Play("106");
		Assert.Equal("Collect the teddies by popping balloons around them.", Text("HelpTeddyPopUp/HelpBox2(Clone)/HelpText"));
		Do("wait 2", "tap btnPurple(Clone)", "wait 1");
		Ended<HelpTeddyPopUp>(gp);
		// The popup has a single box, so closing it with OK ends the tutorial and resets its stage
		// to 0.
		Assert.Equal(0, gp.helpTeddyPopUpStage);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void H1_LevelOneHundredSevenTurnsTheTeddiesRed()
	{
		GamePlay gp = Play("107");
		Assert.True(Shows("Collect the teddies by popping balloons around them."));
		Do("tap " + Cell(0, 4), "wait 3");
		Assert.Equal(2, gp.helpTeddySecondStage);
		// The tap turns the teddy at 0_4 into Candy_7 and moves the tutorial to stage 2. The first
		// text is still the one showing at that point.
		Assert.Equal("Candy_7", gp._BlockList[0][4]._Candy.name);
		Assert.True(Shows("Collect the teddies by popping balloons around them."));
		// Two taps on 2_4, with waits between them, finish the tutorial and reset
		// helpTeddySecondStage to 0.
		Do("tap " + Cell(2, 4), "wait 2", "tap " + Cell(2, 4), "wait 3");
		Assert.Equal(0, gp.helpTeddySecondStage);
		Ended<HelpTeddySecond>(gp);
		Assert.Empty(Engine.Exceptions);
	}
	[Fact]
	public void H1_LevelOneHundredEightTeachesTheFruit()
	{
		GamePlay gp = Play("108");
		Assert.True(Shows("The fruit leaves the board at the arrows."));
		Do("swipe 6 2 left", "wait 4");
		Assert.Equal(5, gp.helpApple);
		Assert.Equal("Collect all the fruit to complete the level.", Text("HelpApple/HelpBox(Clone)/HelpText"));
		Do("tap " + Cell(5, 5), "wait 3");
		// Unlike the other tutorials here, helpApple stays at 6 when the tutorial ends instead of
		// going back to 0.
		Assert.Equal(6, gp.helpApple);
		Ended<HelpApple>(gp);
		Assert.Empty(Engine.Exceptions);
	}
	[Fact]
	public void H1_LevelOneHundredElevenTeachesGoingOnFire()
	{
		GamePlay gp = Play("111");
		Assert.True(Shows("Make lots of matches quickly to go on fire!"));
		Do("swipe 1 3 right", "wait 4");
		Assert.True(Shows("On fire! Every match scores more now."));
		Do("swipe 5 6 down", "wait 4");
		// Each move that is too short for on fire brings the "Hmm" box, and OK dismisses it. That
		// cycle runs twice before the closing box appears.
		Assert.True(Shows("Hmm... you need more matches to go on fire."));
		Do("wait 2", "tap btnPurple(Clone)", "wait 2");
		Assert.True(Shows("On fire! Every match scores more now."));
		Do("swipe 4 1 down", "wait 4");
		Assert.True(Shows("Hmm... you need more matches to go on fire."));
		Do("wait 2", "tap btnPurple(Clone)", "wait 2");
		Assert.True(Shows("Keep matching to stay on fire."));
		Do("wait 2", "tap btnPurple(Clone)", "wait 2");
		Assert.Equal(0, gp.helpRainbowMatchStage);
		Ended<HelpRainbowMatch>(gp);
		// Ending the tutorial must leave Time.timeScale at the game's speed from
		// Constants.GameSpeed.
		Assert.Equal(float.Parse(Constants.GameSpeed), Time.timeScale);
		Assert.Empty(Engine.Exceptions);
	}
}
