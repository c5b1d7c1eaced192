using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The results (job 12) and the online highscores (job 13), after a short race that crashes into a roadblock.
public class HighscoreTests
{
	// the three launch sliders, Launch, then Space at the first roadblock, which crashes the rocket
	static readonly string Race = "2 key Space\n4 key Space\n6 key Space\n" + MenuTests.Every(8, 12, 0.5f, "key Space");

	[Fact]
	public void ResultsKeepTheHighscoreAndContinueToTheStoreWithTheMoneyEarned()
	{
		// The results screen is captured at 35 s, after the crash. The Space presses that follow
		// lead on to the store.
		List<string> lLines = Program.Run("Game", Race + "35 screen\n36 key Space\n38 key Space\n", 39);
		Assert.Contains("screen texture \"mTitleTotalScore\" 98 275 152 24", lLines);
		Assert.Contains("screen button \"mButtonStyleContinue\" 530 255 144 55", lLines);
		Assert.Equal(new[] { "Game", "EndRaceResult", "UpgradeMenu" }, MenuTests.Levels(lLines));
		Assert.True(StatsManager.GetFinalScore() > 0);
		Assert.Equal(StatsManager.GetFinalScore(), PlayerPrefs.GetInt("HighscoreSummer", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("NbAttempt", -1));
		Assert.True(StatsManager.GetAttemptMoney() > 0);
		Assert.Equal(StatsManager.GetAttemptMoney(), StatsManager.GetMoney());
	}

	[Fact]
	public void ScoreIsSentWithKeyAndHashAndOnlyAHigherOneShowsTheSubmittedPopup()
	{
		// the same race twice: the second score is no higher than the one sent (kept in the prefs by Quit)
		string lPrefs = MenuTests.Prefs("");
		// Screens are captured every 0.75 s from 15 s to 150 s so the submitted popup is seen
		// whenever it shows. The click at 600 338 is Quit to the main menu.
		string lInput = Race + MenuTests.Every(15, 150, 0.75f, "screen") + "150.5 click 600 338\n";
		List<string> lFirst = Program.Run("Game", lInput, 153, 1, lPrefs, true);
		// Both runs share lPrefs, so the second run starts with the highscore the first one saved.
		List<string> lSecond = Program.Run("Game", lInput, 153, 1, lPrefs, true);
		string lScore = null;
		foreach (List<string> lLines in new[] { lFirst, lSecond })
		{
			Assert.Contains("ExternalCall GetUserName", lLines);
			Assert.Contains(lLines, aLine => Regex.IsMatch(aLine, "^WWW GET http://127.0.0.1:\\d+/get-key\\?game=desert-chase$"));
			string lKey = lLines.Single(aLine => aLine.StartsWith("WWW answer result=success&key=")).Split('=').Last();
			Match lSave = lLines.Select(aLine => Regex.Match(aLine, "^server: save game=desert-chase score=(\\d+) k=" + lKey + " h=(\\w+) accepted$")).Single(aMatch => aMatch.Success);
			// Expected hash: MD5 of key, game, user name, score and "000", lower-cased, with the
			// client hash key appended. It is compared as lowercase hex.
			string lHashed = (lKey + "desert-chase" + "Wile" + lSave.Groups[1].Value + "000").ToLower() + "<HS_CLIENT_DATA_HASH_KEY>";
			Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(lHashed))).ToLower(), lSave.Groups[2].Value);
			// Identical input must give the same score in both runs.
			Assert.Equal(lScore ?? lSave.Groups[1].Value, lSave.Groups[1].Value);
			lScore = lSave.Groups[1].Value;
			Assert.Equal("MainMenu", MenuTests.Levels(lLines).Last());
		}
		Assert.NotEqual("0", lScore);
		Assert.Contains(lFirst, aLine => aLine.StartsWith("screen texture \"mHighscoreSubmitted\""));
		Assert.DoesNotContain(lSecond, aLine => aLine.StartsWith("screen texture \"mHighscoreSubmitted\""));
	}

	[Fact]
	public void OnceTheDesertIsFinishedNoKeyIsAskedAndTheResultsStillGoOn()
	{
		List<string> lLines = Program.Run("Game", Race + "35 screen\n36 key Space\n", 39, 1, MenuTests.Prefs("SummerFinished=1"), true);
		Assert.Contains("ExternalCall GetUserName", lLines);
		Assert.DoesNotContain(lLines, aLine => aLine.Contains("get-key"));
		Assert.Contains("screen button \"mButtonStyleContinue\" 530 255 144 55", lLines);
		Assert.Equal(new[] { "Game", "EndRaceResult", "UpgradeMenu" }, MenuTests.Levels(lLines));
	}
}
