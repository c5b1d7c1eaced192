using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

// The host's part: builds the levels, runs the frames at 30 a second, feeds the input and prints what the game does.
public static class Program
{
	const float FRAME_TIME = 1f / 30f;

	public static int Main(string[] args)
	{
		string lLevel = "LoadingScreen";
		string lInput = null;
		string lPrefs = null;
		float lSeconds = 60;
		int lSeed = 1;
		bool lHighscores = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--input": lInput = File.ReadAllText(args[++i]); break;
				case "--seconds": lSeconds = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
				case "--seed": lSeed = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
				case "--prefs": lPrefs = args[++i]; break;
				case "--highscores": lHighscores = true; break;
				default: lLevel = args[i]; break;
			}
		}
		Run(lLevel, lInput, lSeconds, lSeed, lPrefs, lHighscores);
		return 0;
	}

	// One whole run, as a fresh game process; returns every printed line.
	public static List<string> Run(string aLevel, string aInput, float aSeconds, int aSeed = 1, string aPrefsFile = null, bool aHighscores = false)
	{
		List<string> lLines = new List<string>();
		Host.Reset();
		Host.ExternalCallHandler = null;
		ResetGameStatics();
		Host.Print = aLine =>
		{
			lock (lLines)
			{
				lLines.Add(aLine);
				Console.WriteLine(aLine);
			}
		};
		UnityEngine.Random.seed = aSeed;
		if (aPrefsFile != null)
		{
			Host.LoadPrefs(aPrefsFile);
		}
		Host.LevelBuilder = Levels.Build;
		Host.LoadLevelNow(aLevel);
		if (aHighscores)
		{
			StartHighscores();
		}

		List<InputEvent> lEvents = ParseInput(aInput);
		int lNext = 0;
		int lFrames = (int)Math.Round(aSeconds * 30);
		for (int i = 0; i < lFrames; i++)
		{
			bool lScreen = false;
			while (lNext < lEvents.Count && lEvents[lNext].Time <= i * FRAME_TIME + 0.0001f)
			{
				lScreen |= Apply(lEvents[lNext++]);
			}
			Host.Frame(FRAME_TIME);
			if (lScreen)
			{
				// GUI.Items holds this frame's completed OnGUI pass
				foreach (GUIItem lItem in GUI.Items)
				{
					Host.Print(string.Format(CultureInfo.InvariantCulture, "screen {0} \"{1}\" {2} {3} {4} {5}", lItem.Kind,
						(lItem.Text ?? "").Replace("\n", "\\n"), (int)Math.Round(lItem.Rect.x), (int)Math.Round(lItem.Rect.y),
						(int)Math.Round(lItem.Rect.width), (int)Math.Round(lItem.Rect.height)));
				}
			}
		}

		if (aPrefsFile != null)
		{
			Host.SavePrefs(aPrefsFile);
		}
		return lLines;
	}

	// The highscore-server stand-in of a --highscores run, on a free loopback port.
	static HighscoreServer sServer;

	// Plays the web page that enables the online highscores: the server's address and the game's name
	// through the page's bridge, the user name as the answer to ExternalCall("GetUserName").
	static void StartHighscores()
	{
		if (sServer == null)
		{
			sServer = new HighscoreServer(aLine => Host.Print(aLine));
		}
		WebBrowserBridge lBridge = Build.Find<WebBrowserBridge>();
		lBridge.SetRequestURL(sServer.mAddress);
		lBridge.SetGameIdentifier("desert-chase");
		Host.ExternalCallHandler = (aName, aArgs) =>
		{
			if (aName == "GetUserName")
			{
				Build.Find<WebBrowserBridge>().SetUserName("Wile");
			}
		};
		StatsManager.mHighscoreEnabled = true;
	}

	// The game's static fields as a fresh process has them, taken at the first run (their initializers
	// hold only values, strings and nulls). A re-run of a type initializer doesn't reset them on .NET 10.
	static Dictionary<FieldInfo, object> sFreshStatics;

	// The game's static state back to a fresh process's.
	static void ResetGameStatics()
	{
		if (sFreshStatics == null)
		{
			sFreshStatics = new Dictionary<FieldInfo, object>();
			foreach (Type lType in typeof(StatsManager).Assembly.GetTypes())
			{
				if (lType.IsGenericTypeDefinition || lType.Name.Contains("<"))
				{
					continue;
				}
				RuntimeHelpers.RunClassConstructor(lType.TypeHandle);
				foreach (FieldInfo lField in lType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!lField.IsLiteral && !lField.IsInitOnly)
					{
						sFreshStatics[lField] = lField.GetValue(null);
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> lFresh in sFreshStatics)
		{
			lFresh.Key.SetValue(null, lFresh.Value);
		}
	}

	struct InputEvent
	{
		public float Time;
		public string Action;
		public string Arg1;
		public string Arg2;
	}

	// Input file lines `SECONDS ACTION ...`; a hold becomes a press and a release.
	static List<InputEvent> ParseInput(string aInput)
	{
		List<InputEvent> lEvents = new List<InputEvent>();
		if (aInput == null)
		{
			return lEvents;
		}
		foreach (string lRaw in aInput.Split('\n'))
		{
			string lLine = lRaw.Trim();
			if (lLine.Length == 0 || lLine.StartsWith("#"))
			{
				continue;
			}
			string[] lParts = lLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			InputEvent lEvent = new InputEvent();
			lEvent.Time = float.Parse(lParts[0], CultureInfo.InvariantCulture);
			lEvent.Action = lParts[1];
			lEvent.Arg1 = lParts.Length > 2 ? lParts[2] : null;
			lEvent.Arg2 = lParts.Length > 3 ? lParts[3] : null;
			lEvents.Add(lEvent);
			if (lEvent.Action == "hold")
			{
				InputEvent lRelease = new InputEvent();
				lRelease.Time = lEvent.Time + float.Parse(lEvent.Arg2, CultureInfo.InvariantCulture);
				lRelease.Action = "release";
				lEvents.Add(lRelease);
			}
		}
		return lEvents.OrderBy(aEvent => aEvent.Time).ToList();
	}

	// Applies one event to the stand-in's input; true for `screen`.
	static bool Apply(InputEvent aEvent)
	{
		switch (aEvent.Action)
		{
			case "key":
				Input.HostPressKey(aEvent.Arg1 == "Escape" ? KeyCode.Escape : KeyCode.Space);
				break;
			case "hold":
				Input.HostSetAxis("Horizontal", aEvent.Arg1 == "Left" ? -1f : 1f);
				break;
			case "release":
				Input.HostSetAxis("Horizontal", 0f);
				break;
			case "click":
				Input.HostClick(float.Parse(aEvent.Arg1, CultureInfo.InvariantCulture), float.Parse(aEvent.Arg2, CultureInfo.InvariantCulture));
				break;
			case "screen":
				return true;
		}
		return false;
	}
}
