using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The winter chase (job 15) and its winter loop roadblock, run through the player.
public class WinterTests
{
	// a little left then right once the start has handed over control
	const string Skate = "8 hold Left 0.5\n10 hold Right 1\n";

	[Fact]
	public void WinterStartPausesOnCoyotusSkatusThenHandsOverControl()
	{
		// Left during the start is ignored; Right after it takes the rocket to the right limit
		List<string> lLines = Program.Run("GameWinter", "1 hold Left 2\n4.5 screen\n7 hold Right 1\n", 8.5f);
		Assert.Contains("screen texture \"mTitleCoyotusHibernus\" 240 250 246 50", lLines);
		Assert.Contains("BeepBeep", MenuTests.Sounds(lLines));
		GameProperties lProperties = GameManager.GetInstance().GetGameProperties();
		// The right limit is positive x, at the outer sand edge, give or take 0.05.
		Assert.InRange(GameManager.GetInstance().GetCoyoteManager().GetRocketObject().transform.position.x, lProperties.mRoadHalfWidth + lProperties.mSandLaneWidth - 0.05f, lProperties.mRoadHalfWidth + lProperties.mSandLaneWidth + 0.05f);
		// The pause is over by 8.5 s, so time runs at normal speed again.
		Assert.Equal(1, Time.timeScale);
	}

	// Space in the timing bar gives the ice loop and the points; missing it, the coyote falls and the run ends on the results.
	[Theory]
	[InlineData(Skate + "18.8667 key Space\n", 21.5f, "GameWinter", 1)]
	[InlineData(Skate, 33, "GameWinter EndRaceResult", 0)]
	public void WinterLoopInTheBarLoopsAndScoresWhileMissingItEndsTheRun(string aInput, float aSeconds, string aLevels, int aPassed)
	{
		// The 18.7 s dump falls before the Space at 18.8667 s, while the alert is up.
		List<string> lLines = Program.Run("GameWinter", aInput + "18.7 screen\n", aSeconds);
		Assert.Contains(lLines, aLine => aLine.StartsWith("screen texture \"mAlertWinterLoop\""));
		Assert.Equal(aLevels.Split(' '), MenuTests.Levels(lLines));
		Assert.Equal(aPassed, StatsManager.GetAttemptNumberRoadblockDodged());
		Assert.Equal(aPassed * GameManager.GetInstance().GetGameProperties().mRoadblockPassedPoints, StatsManager.GetAttemptRoadblockPoints());
		// Fuel is left only on the pass. The fall ends the run with none.
		Assert.Equal(aPassed == 1, StatsManager.GetFuel() > 0);
		Assert.True(aPassed == 0 || GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().animation.IsPlaying("Winter_IceLoop"));
	}

	// the fuel runs out while the timing bar is up: the minigame ends there, slow motion and all
	[Fact]
	public void FuelRunningOutInTheWinterLoopBarEndsItsSlowMotion()
	{
		Program.Run("GameWinter", Skate, 18.8f);
		// At 18.8 s the timing bar is up and time runs slowed.
		Assert.True(Time.timeScale < 1);
		// The fuel is emptied by hand while the bar is up.
		StatsManager.SetFuel(0);
		Host.Frame(1f / 30f);
		Host.Frame(1f / 30f);
		// Checked after two 30 fps frames.
		Assert.Equal(1, Time.timeScale);
	}
}
