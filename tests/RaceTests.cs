/*
 * Each test plays the desert Game level from a scripted input with a chosen seed, then checks
 * output lines and the state GameManager and StatsManager hold after the run. Scripts are built
 * from the constants below, each adding to the one before. Expected values are derived from
 * GameProperties (points, speeds, fuel) rather than fixed numbers. Digits and Screen read the HUD
 * back from "screen texture" output lines. Some tests run the same script twice, ending at
 * different times, and compare the two states to isolate what happened in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The desert race jobs (5 to 11) and the rules they rest on, each run through the player.
public class RaceTests
{
	// Seed 1: the three launch sliders stopped in the green, Launch, a little left then right.
	const string Launch = "2.2667 key Space\n2.9 key Space\n3.6333 key Space\n6.5 click 125 284\n";
	/// <summary>
	/// Hold lines carry a duration after the key.
	/// </summary>
	const string Race = Launch + "12 hold Left 0.5\n14 hold Right 1\n";
	/// <summary>
	/// The Space at 47.9 s triggers the spring at the train (see the theory that expects
	/// ActivateSPRING).
	/// </summary>
	const string PastTheTrain = Race + "47.9 key Space\n";
	// Seed 2: its own green launch, then Space in the green at the train and the metal plate.
	const string Race2 = "2.2667 key Space\n2.9 key Space\n3.5667 key Space\n6.4333 click 125 284\n12 hold Left 0.5\n14 hold Right 1\n10.0667 key Space\n21.1667 key Space\n";
	// Seed 1 with every upgrade: Space in the green at the four roadblocks on the way to the third section.
	const string Upgraded = Race + "26.2 key Space\n37 key Space\n62.7333 key Space\n68.2333 key Space\n";

	/// <summary>
	/// Every upgrade maxed at 10, clothing at 3 and 5000 money, in a fresh prefs file on each call.
	/// </summary>
	static string UpgradedPrefs()
	{
		return MenuTests.Prefs("FuelConsumptionLevel=10,AccelerationLevel=10,ArmorLevel=10,RemoteLevel=10,ScissorsLevel=10,RocketLevel=10,SpringLevel=10,ClothingLevel=3,Money=5000");
	}

	/// <summary>
	/// Read after Program.Run returns, from the GameManager instance that run left behind.
	/// </summary>
	static GameProperties Properties()
	{
		return GameManager.GetInstance().GetGameProperties();
	}

	// The digits that the HUD drew at height aY, as one number.
	static string Digits(List<string> aLines, int aY)
	{
		// Matches "mBigNumbersD" draws at height aY (x may be negative) and joins the digits in
		// draw order; digits 4 then 2 at y 5 give "42", compared with the score's ToString.
		return string.Concat(aLines.Select(aLine => Regex.Match(aLine, "^screen texture \"mBigNumbers(\\d)\" -?\\d+ " + aY + " ")).Where(aMatch => aMatch.Success).Select(aMatch => aMatch.Groups[1].Value));
	}

	// Field aField (3: x, 4: y, 5: width) of the first drawing of aTexture.
	static int Screen(List<string> aLines, string aTexture, int aField)
	{
		// Splitting on spaces makes field 0 "screen", 1 "texture", 2 the quoted name, so the name
		// must contain no space; with no such drawing First throws.
		return int.Parse(aLines.First(aLine => aLine.StartsWith("screen texture \"" + aTexture + "\"")).Split(' ')[aField]);
	}

	/// <summary>
	/// Row one stops the sliders in the green and is boosted; row two presses early and ends on the
	/// results without a boost.
	/// </summary>
	[Theory]
	[InlineData(Launch, 7.5f, "PUSpeedBoost", "Game", true)]
	[InlineData("2.0667 key Space\n2.3 key Space\n2.5 key Space\n6 click 125 284\n", 11, "ArbaletExplode", "Game EndRaceResult", false)]
	public void LaunchBoostsByTheSlidersOrBlowsUpTheLauncherBeforeTheResults(string aInput, float aSeconds, string aSound, string aLevels, bool aBoosted)
	{
		List<string> lLines = Program.Run("Game", aInput, aSeconds);
		Assert.Contains(aSound, MenuTests.Sounds(lLines));
		Assert.Equal(aLevels.Split(' '), MenuTests.Levels(lLines));
		// A boost shows as a current speed above the base maximum.
		Assert.Equal(aBoosted, GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() > Properties().mBaseMaxSpeed);
		// the Road Runner's run past the launcher takes its sprite away
		Assert.DoesNotContain(Host.SceneObjects(), aObj => aObj.name == "LauncherSprite");
	}

	[Fact]
	public void RaceBurnsFuelScoresTimeBonusAndShowsThemOnTheHud()
	{
		List<string> lLines = Program.Run("Game", Race + "19.96 screen\n", 20);
		Assert.Equal(Properties().mBaseMaxSpeed, GameManager.GetInstance().GetRoadManager().GetCurrentSpeed());
		Assert.True(StatsManager.GetAttemptDistance() > 300);
		// Fuel is start fuel minus the consumption rate times the attempt time, checked to one
		// decimal place.
		Assert.Equal(Properties().mFuelAtStart - StatsManager.GetFuelConsumption() * StatsManager.GetAttemptTime(), StatsManager.GetFuel(), 1);
		// About one point per mTimeBonusInterval seconds, within 1 either way.
		Assert.InRange(StatsManager.GetAttemptScore() - StatsManager.GetAttemptTime() / Properties().mTimeBonusInterval, -1, 1);
		Assert.Equal(StatsManager.GetAttemptScore().ToString(), Digits(lLines, 5));
		// The fuel bar is 129 wide when full, scaled by the fuel left: half fuel gives 64.5, which
		// Math.Round takes to 64.
		Assert.Equal(Math.Round(129 * StatsManager.GetFuel() / Properties().mFuelAtStart), Screen(lLines, "mMeterFuelFilling", 5));
	}

	[Fact]
	public void ObstacleHitCostsFuelAndSpeedWhileDodgesScore()
	{
		// Two runs of one script end 1/30 s apart, so the difference between them is one frame.
		Program.Run("Game", Race2, 18.1f, 2);
		float lFuel = StatsManager.GetFuel();
		// one frame more: the rocket hits an obstacle
		Program.Run("Game", Race2, 18.1333f, 2);
		Assert.Equal(1, StatsManager.GetAttemptNumberObstacleHit());
		// Over that frame fuel falls by the hit cost plus one frame's burn, consumption / 30.
		Assert.Equal(lFuel - StatsManager.GetObstaclesHitFuelConsumption() - StatsManager.GetFuelConsumption() / 30f, StatsManager.GetFuel(), 2);
		RoadManager lRoad = GameManager.GetInstance().GetRoadManager();
		// The hit leaves the current speed 10 below the maximum.
		Assert.Equal(lRoad.GetMaxSpeed() - 10, lRoad.GetCurrentSpeed());
		Assert.Equal(2, StatsManager.GetAttemptNumberObstacleDodged());
		Assert.Equal(2 * Properties().mObstacleDodgedPoints, StatsManager.GetAttemptObstaclePoints());
	}

	[Fact]
	public void APianoThatLandsAheadBreaksWithItsOwnDust()
	{
		// on the sand from 44 s the rocket is slow enough for a piano ahead to land
		Program.Run("Game", Upgraded + "44 hold Left 8\n", 51, 1, UpgradedPrefs());
		// The broken piano's parent holds the obstacle; its children should be the piano and then
		// the FX_06 dust.
		Transform lObstacle = Host.SceneObjects().Single(aObj => aObj.name == "PianoBroken(Clone)").transform.parent;
		Assert.Equal(new[] { "PianoBroken(Clone)", "FX_06(Clone)" }, Enumerable.Range(0, lObstacle.childCount).Select(i => lObstacle.GetChild(i).name));
	}

	[Fact]
	public void PowerUpsOfTheThirdSectionRefuelPayAndBoost()
	{
		// a nudge to the left at 91 s lines the rocket up with a fuel barrel, a credit and a speed boost
		string lInput = Upgraded + "91 hold Left 0.03\n";
		// Runs to 91.9 s and then 93.2 s, 1.3 s apart, with the same input and prefs.
		Program.Run("Game", lInput, 91.9f, 1, UpgradedPrefs());
		float lFuel = StatsManager.GetFuel();
		List<string> lLines = Program.Run("Game", lInput, 93.2f, 1, UpgradedPrefs());
		// Skip(1) drops the first power-up sound of the run, the boost from Launch.
		Assert.Equal(new[] { "PUFuelBarrel", "CashCollect", "PUSpeedBoost" }, MenuTests.Sounds(lLines).Where(aSound => aSound.StartsWith("PU") || aSound == "CashCollect").Skip(1));
		// The barrel adds mFuelBarrelReplenishPercent of start fuel, less 1.3 s of burn.
		Assert.Equal(lFuel + Properties().mFuelAtStart * Properties().mFuelBarrelReplenishPercent - StatsManager.GetFuelConsumption() * 1.3f, StatsManager.GetFuel(), 1);
		Assert.Equal(2 * Properties().mCreditsPoints, StatsManager.GetAttemptCreditsPoints());
		Assert.Equal(2 * Properties().mPowerUpPoints, StatsManager.GetAttemptPowerUpPoints());
		// The speed boost adds 10 on top of the base maximum and the upgrade.
		Assert.Equal(Properties().mBaseMaxSpeed + StatsManager.GetMaxSpeedUpgrade() + 10, GameManager.GetInstance().GetRoadManager().GetMaxSpeed());
	}

	[Fact]
	public void RoadRunnerRunsAheadOnTheMapAndAGrabAttemptScoresWithTheAlmostCatch()
	{
		// Map positions are captured at 8 s and the grab attempt at 24.1 s.
		List<string> lLines = Program.Run("Game", Race + "8 screen\n24.1 screen\n", 24.3f);
		// On the map, a smaller y puts the Road Runner's head ahead of the coyote's.
		Assert.True(Screen(lLines, "mRoadRunnerHead", 4) < Screen(lLines, "mCoyoteHead", 4));
		Assert.Equal(Properties().mGrabAttemptPoints, StatsManager.GetAttemptRoadrunnerPoints());
		Assert.Equal(new[] { "BeepBeep", "RoadRunnerSpeedBoost" }, MenuTests.Sounds(lLines).SkipWhile(aSound => aSound != "mMusicMain").Skip(1));
		Assert.Contains(lLines, aLine => aLine.StartsWith("screen texture \"mScore1000\""));
		Assert.True(GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().animation.IsPlaying("Coyote_AlmostCatch"));
		Assert.Contains(Host.SceneObjects(), aObj => aObj.name.StartsWith("Bubble"));
	}

	// Space in the bar uses the device (the spring over the train, the missile on the boulder); no Space crashes to the results.
	[Theory]
	[InlineData(PastTheTrain, 1, 49, "ActivateSPRING", "Game", 1)]
	[InlineData(Race, 1, 60, "TrainLoop", "Game EndRaceResult", 0)]
	[InlineData(Race2 + "29.5 key Space\n", 2, 30.5f, "RockExplode", "Game", 3)]
	[InlineData(Race2, 2, 38, "HitBoulder", "Game EndRaceResult", 2)]
	public void RoadblockPassedWithTheDeviceOrFailedIntoTheCrash(string aInput, int aSeed, float aSeconds, string aSound, string aLevels, int aPassed)
	{
		// Each row gives the seed, run length, a sound that must play, the levels and the
		// roadblocks passed.
		List<string> lLines = Program.Run("Game", aInput, aSeconds, aSeed);
		Assert.Contains(aSound, MenuTests.Sounds(lLines));
		Assert.Equal(aLevels.Split(' '), MenuTests.Levels(lLines));
		Assert.Equal(aPassed, StatsManager.GetAttemptNumberRoadblockDodged());
		Assert.Equal(aPassed * Properties().mRoadblockPassedPoints, StatsManager.GetAttemptRoadblockPoints());
	}

	[Fact]
	public void OutOfFuelTheRocketStopsExplodesAndTheResultsFollow()
	{
		// With PastTheTrain and no further Space, the fuel runs out before 70 s.
		List<string> lLines = Program.Run("Game", PastTheTrain, 70);
		Assert.Equal(new[] { "Game", "EndRaceResult" }, MenuTests.Levels(lLines));
		Assert.Equal(new[] { "Explosion", "mMusicFail", "CoyoteFallGround" }, MenuTests.Sounds(lLines).TakeLast(3));
		Assert.Equal(0, StatsManager.GetFuel());
		Assert.Equal(0, GameManager.GetInstance().GetRoadManager().GetCurrentSpeed());
	}

	[Fact]
	public void AfterTheLastSectionTheRocketHitsTheWallAndTheFinishUnlocksWinter()
	{
		// The screens at 122 s and 129.4 s capture the finish and the winter unlock; the click at
		// 129.5 s is on the shown popup.
		List<string> lLines = Program.Run("Game", Upgraded + "122 screen\n129.4 screen\n129.5 click 344 229\n", 131, 1, UpgradedPrefs());
		Assert.Contains(lLines, aLine => aLine.StartsWith("screen texture \"mFinishedTex\""));
		Assert.Contains(lLines, aLine => aLine.StartsWith("screen texture \"mWinterChaseUnlockedTex\""));
		Assert.Contains("screen label \"You have now unlocked the Desert Free Chase Mode. Your highscore will not be registered anymore.\" 175 170 340 90", lLines);
		Assert.Equal(new[] { "Explosion", "Debris", "mMusicSuccess" }, MenuTests.Sounds(lLines).SkipWhile(aSound => aSound != "Explosion").Take(3));
		Assert.Equal(new[] { "Game", "EndRaceResult" }, MenuTests.Levels(lLines));
		Assert.Equal(1, PlayerPrefs.GetInt("Winter Unlocked", -1));
	}

	[Fact]
	public void SteeringStaysWithinTheRoadLimitsTheSandSlowsAndTheCameraFollows()
	{
		// Left is held for 4 s, long enough to reach the left limit.
		Program.Run("Game", Launch + "12 hold Left 4\n", 15.5f);
		Vector3 lRocket = GameManager.GetInstance().GetCoyoteManager().GetRocketObject().transform.position;
		Vector3 lCamera = GameManager.GetInstance().mCamera.transform.position;
		// Left is negative x: the rocket sits between the road's edge and the sand lane's outer
		// edge, with 0.05 of slack.
		Assert.InRange(-lRocket.x, Properties().mRoadHalfWidth, Properties().mRoadHalfWidth + Properties().mSandLaneWidth + 0.05f);
		Assert.True(GameManager.GetInstance().GetCoyoteManager().IsOnSand());
		Assert.Equal(Properties().mSandMaxSpeed, GameManager.GetInstance().GetRoadManager().GetCurrentSpeed());
		Assert.Equal(lRocket.x, lCamera.x, 0.1f);
		// The camera stays above the rocket and behind it on z.
		Assert.True(lCamera.y > lRocket.y && lCamera.z < lRocket.z);
	}
}
