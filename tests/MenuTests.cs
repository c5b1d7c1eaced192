/*
 * Each test starts the game at a named level through Program.Run and drives it with a script of
 * timed lines ("time click x y", "time key K", "time screen"). The run is given a length in
 * seconds and, where needed, a seed and a prefs file built by Prefs. Program.Run returns output
 * lines, of which the tests read "level", "sound" and "screen" entries, and afterwards the tests
 * also read StatsManager and PlayerPrefs as the run left them. Every builds repeated input, while
 * Levels and Sounds pick entries out of the output in the order they were written.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu jobs (1, 2, 3, 4, 14, 16, 17) and the rules they rest on, each run through the player.
public class MenuTests
{
	// The settings RecoverGameSettings needs all of, before the ones a test changes.
	const string Settings = "Quality Setting=2,Music Setting=1,Sound Setting=1,Winter Unlocked=0,Instructions Shown=0,Instructions Winter Shown=0,First Upgrade Screen=1";
	/// <summary>
	/// At 3 s, a click at 170,195; from the main menu this leads to the Instructions level (see
	/// MainMenuShowsTheLockedWinterTooltip...).
	/// </summary>
	const string Play = "3 click 170 195\n";

	// A temporary prefs file holding "Key=Value" ints (later pairs win).
	public static string Prefs(string aPairs)
	{
		// Each call gets a new temporary path, so runs share a prefs file only when a test passes
		// the same path twice.
		string lFile = Path.GetTempFileName();
		// Keyed by name, so a repeated key keeps its last value: Settings + ",Quality Setting=0"
		// writes Quality Setting as 0, not 2.
		Dictionary<string, string> lPrefs = new Dictionary<string, string>();
		// Empty entries are dropped, so an empty string gives an empty prefs file; every other
		// entry needs an '='.
		foreach (string lPair in aPairs.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
		{
			lPrefs[lPair.Split('=')[0]] = lPair.Split('=')[1];
		}
		// One line per key, "Key<TAB>int<TAB>Value", the same form ProgressIsSaved... reads back
		// from the file after a run.
		File.WriteAllLines(lFile, lPrefs.Select(aPref => aPref.Key + "\tint\t" + aPref.Value));
		return lFile;
	}

	// aAction every aStep seconds from aFrom to aTo.
	public static string Every(float aFrom, float aTo, float aStep, string aAction)
	{
		// Every(7, 13, 0.5f, "key Space") gives 13 lines, at 7, 7.5, … 13.
		string lInput = "";
		// The 0.001 margin keeps the step at aTo even when the float sum lands just past it.
		for (float t = aFrom; t <= aTo + 0.001f; t += aStep)
		{
			// The invariant culture writes "7.5" with a point whatever the machine's locale.
			lInput += t.ToString(CultureInfo.InvariantCulture) + " " + aAction + "\n";
		}
		return lInput;
	}

	public static string[] Levels(List<string> aLines)
	{
		// The text after "level ", in output order, so the array reads as the sequence of levels
		// the run passed through.
		return aLines.Where(aLine => aLine.StartsWith("level ")).Select(aLine => aLine.Substring(6)).ToArray();
	}

	public static string[] Sounds(List<string> aLines)
	{
		return aLines.Where(aLine => aLine.StartsWith("sound ")).Select(aLine => aLine.Substring(6)).ToArray();
	}

	[Fact]
	public void LoadingScreenRecoversTheSettingsShowsThePercentageAndGoesToTheMainMenu()
	{
		// The pairs after Settings override it: quality 0, winter unlocked and instructions shown.
		List<string> lLines = Program.Run("LoadingScreen", "0 screen\n2.7 screen\n", 2.8f, 1,
			Prefs(Settings + ",Quality Setting=0,Winter Unlocked=1,Instructions Shown=1"));
		Assert.Contains("screen texture \"mSmallNumbers1\" 426 195 16 16", lLines);
		Assert.Contains("screen texture \"mPercent\" 464 195 16 16", lLines);
		Assert.Equal(new[] { "LoadingScreen", "MainMenu" }, Levels(lLines));
		// A saved quality of 0 comes back as LOW.
		Assert.Equal(StatsManager.QualityMode.LOW, StatsManager.GetQualitySetting());
		Assert.True(StatsManager.IsInstructionShown());
		// With winter unlocked in the prefs, the main menu draws the go-to-winter button.
		Assert.Contains("screen button \"mButtonGotoWinter\" 16 324 40 45", lLines);
	}

	[Fact]
	public void MainMenuShowsTheLockedWinterTooltipAndPlayRunsTheCrateToTheInstructions()
	{
		// No prefs file: the click at 30,340 lands on the winter button while winter is locked, so
		// the tooltip shows instead.
		List<string> lLines = Program.Run("MainMenu", "2.7 click 30 340\n2.7 screen\n" + Play, 8);
		Assert.Contains("screen label \"You need to complete the desert chase and unlock all winter accessories to access this bonus level.\" 255 335 315 30", lLines);
		Assert.Equal(new[] { "MusicMainMenu", "MenuSelect", "Laptop", "WoodenCrate" }, Sounds(lLines));
		Assert.Equal(new[] { "MainMenu", "Instructions" }, Levels(lLines));
	}

	[Fact]
	public void InstructionsPageToTheEndAndPaintBeforeTheFirstRace()
	{
		// Three clicks 2.6 s apart page through, and the click at 9.4 s leaves the last page.
		List<string> lLines = Program.Run("Instructions", "1.6 screen\n1.6 click 590 325\n4.2 click 590 325\n6.8 click 590 325\n9.4 screen\n9.4 click 590 323\n", 14);
		Assert.Contains("screen texture \"mInstructionDesert01\" 69 90 412 198", lLines);
		Assert.Contains("screen texture \"mInstructionDesert04\" 69 90 412 198", lLines);
		// Only the first five sounds are checked; more follow once the Game level starts.
		Assert.Equal(new[] { "MenuSelect", "MenuSelect", "MenuSelect", "MenuSelect", "PaintBucket" }, Sounds(lLines).Take(5));
		Assert.Equal(new[] { "Instructions", "Game" }, Levels(lLines));
		Assert.True(StatsManager.IsPaintSequenceDone());
	}

	[Fact]
	public void OptionsBackSavesTheQualitySoundAndMusicChosen()
	{
		// The three clicks set quality, sound and music to their first choice, then 597,327 goes
		// back and saves them.
		List<string> lLines = Program.Run("Options", "1.6 click 320 138\n1.8 click 353 204\n2 click 353 270\n2.2 screen\n2.4 click 597 327\n", 4.5f);
		Assert.Contains("screen button \"customButtonRadioSelected\" 300 118 40 40", lLines);
		Assert.Equal(new[] { "Options", "MainMenu" }, Levels(lLines));
		Assert.Empty(Sounds(lLines));
		Assert.Equal(0, PlayerPrefs.GetInt("Quality Setting", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound Setting", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("Music Setting", -1));
	}

	[Theory]
	[InlineData("310 229", 0, 0, 2)]
	[InlineData("383 230", 500, 900, 1)]
	public void OptionsResetAsksAndOnlyYesClearsTheProgress(string aAnswer, int aMoney, int aHighscore, int aPopupScreens)
	{
		// First row clicks Yes and second No; the prefs hold Money 500 and a summer highscore 900
		// before the run.
		List<string> lLines = Program.Run("Options", "1.6 click 600 250\n1.7 screen\n2 click " + aAnswer + "\n2.1 screen\n", 2.2f, 1, Prefs("Money=500,HighscoreSummer=900"));
		Assert.Contains("screen label \"Are you sure you want to reset the game?\\n You will lose your Top Score and \\n all of your progress in the Desert Chase.\" 175 165 340 90", lLines);
		// Yes leaves a warning popup drawn at both captures (1.7 s and 2.1 s); No closes it, so
		// only the 1.7 s capture has one.
		Assert.Equal(aPopupScreens, lLines.Count(aLine => aLine.StartsWith("screen texture \"mPopUpTitleWarning\"")));
		Assert.Equal(aMoney, PlayerPrefs.GetInt("Money", -1));
		Assert.Equal(aHighscore, PlayerPrefs.GetInt("HighscoreSummer", -1));
	}

	[Fact]
	public void MainMenuPlayGoesToTheStoreFirstOnceMoneyIsSaved()
	{
		// the paint sequence (Escape), a failed launch, Quit to the menu, then Play
		string lInput = "1 key Escape\n" + Every(7, 13, 0.5f, "key Space") + "25 click 600 338\n31 click 170 195\n";
		// Money=500 in the prefs is what sends the second Game straight on to UpgradeMenu.
		List<string> lLines = Program.Run("Instructions", lInput, 40, 1, Prefs("Money=500"));
		Assert.Equal(new[] { "Instructions", "Game", "EndRaceResult", "MainMenu", "Game", "UpgradeMenu" }, Levels(lLines));
	}

	[Fact]
	public void SecondSwitchToWinterSkipsTheInstaWinterCutscene()
	{
		// Three clicks on the winter button; the sounds show the switch into winter, back out, and
		// in again.
		List<string> lLines = Program.Run("LoadingScreen", "2.7 click 36 346\n10 click 36 346\n13 click 36 346\n13.5 screen\n", 14, 1, Prefs(Settings + ",Winter Unlocked=1"));
		Assert.Equal(new[] { "MusicMainMenu", "Laptop", "WoodenCrate", "FrostWave", "HeatWave" }, Sounds(lLines));
		Assert.True(StatsManager.IsWinterMode());
		Assert.Contains("screen texture \"mLogoWinter\" 31 22 274 130", lLines);
	}

	[Fact]
	public void StoreBuysUpgradesWithTheSlidersAndContinuesToTheRace()
	{
		// Money starts at 5000 and ends at 3500, so the purchases in this run come to 1500.
		List<string> lLines = Program.Run("UpgradeMenu", "0.5 key Space\n1 screen\n1 click 344 249\n1.5 click 528 119\n2 screen\n2.5 click 590 323\n", 4, 1, Prefs("Money=5000"));
		Assert.Contains("screen button \"customButtonOk\" 320 225 48 48", lLines);
		Assert.Contains("screen slider \"2\" 490 99 192 40", lLines);
		Assert.Equal(new[] { "MenuSelect", "SliderUpgrade", "SliderUpgrade", "MenuSelect" }, Sounds(lLines).Take(4));
		Assert.Equal(new[] { "UpgradeMenu", "Game" }, Levels(lLines));
		Assert.Equal(2, StatsManager.GetFuelConsumptionLevel());
		Assert.Equal(3500, StatsManager.GetMoney());
		// The level bought is also written to PlayerPrefs, not only kept in StatsManager.
		Assert.Equal(2, PlayerPrefs.GetInt("FuelConsumptionLevel", -1));
	}

	[Theory]
	[InlineData("311 229", new[] { "UpgradeMenu", "MainMenu" }, 2)]
	[InlineData("383 230", new[] { "UpgradeMenu" }, 1)]
	public void StoreQuitButtonOpensThePopupWhoseYesGoesToTheMenuAndNoClosesIt(string aAnswer, string[] aLevels, int aPopupScreens)
	{
		// Row one clicks Yes (311,229) and leaves to MainMenu; row two clicks No and stays, so the
		// quit label is drawn at one capture instead of two.
		List<string> lLines = Program.Run("UpgradeMenu", "0.5 key Space\n1 click 344 249\n1.5 click 98 323\n1.6 screen\n2 click " + aAnswer + "\n2.1 screen\n", 3.5f);
		Assert.Equal(aPopupScreens, lLines.Count(aLine => aLine.StartsWith("screen label \"Quitting will reset all your progress.")));
		Assert.Equal(aLevels, Levels(lLines));
	}

	[Fact]
	public void SoundAndMusicOffKeepTheMenusSilent()
	{
		// With music and sound both 0, no sound is output through LoadingScreen, MainMenu and
		// Instructions.
		List<string> lLines = Program.Run("LoadingScreen", Play, 8, 1, Prefs(Settings + ",Music Setting=0,Sound Setting=0"));
		Assert.Equal(new[] { "LoadingScreen", "MainMenu", "Instructions" }, Levels(lLines));
		Assert.Empty(Sounds(lLines));
	}

	[Fact]
	public void ProgressIsSavedAfterTheResultsAndRecoveredInTheNextRun()
	{
		// One prefs file serves both runs, so the second run sees what the first one saved.
		string lPrefs = Prefs("Money=300,FuelConsumptionLevel=1,HighscoreSummer=700,NbAttempt=2");
		Program.Run("EndRaceResult", "3 key Space\n", 5, 1, lPrefs);
		// The results screen raises the attempt count from 2 to 3 in the file itself.
		Assert.Contains("NbAttempt\tint\t3", File.ReadAllLines(lPrefs));
		List<string> lLines = Program.Run("UpgradeMenu", "0.5 key Space\n1 screen\n", 1.1f, 1, lPrefs);
		// The fuel slider shows level 1 as recovered from the file.
		Assert.Contains("screen slider \"1\" 490 99 192 40", lLines);
		Assert.Equal(300, StatsManager.GetMoney());
		Assert.Equal(700, StatsManager.GetSummerHighscore());
	}
}
