/*
 * Builds one level by name: Build.Globals runs first on every call, then the matching menu or race
 * builder adds that level's scene, and an unknown name only prints a notice, leaving just the
 * globals.
 */
using UnityEngine;

// The host's level builder: Application.LoadLevel and Host.LoadLevelNow reach it with the level's name.
public static class Levels
{
	public static void Build(string aName)
	{
		Host.Print("level " + aName);
		global::Build.Globals();
		switch (aName)
		{
			case "LoadingScreen": MenuLevels.LoadingScreen(); break;
			case "MainMenu": MenuLevels.MainMenu(); break;
			case "Instructions": MenuLevels.Instructions(); break;
			case "Options": MenuLevels.Options(); break;
			case "UpgradeMenu": MenuLevels.UpgradeMenu(); break;
			case "EndRaceResult": MenuLevels.EndRaceResult(); break;
			case "Game": RaceLevels.Game(); break;
			case "GameWinter": RaceLevels.GameWinter(); break;
			default: Host.Print("no level named " + aName); break;
		}
	}
}
