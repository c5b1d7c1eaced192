/*
 * Builds the race scene from placeholder objects: an FXManager, the main, first-person and
 * introduction cameras with their GUI, and a GameManager wired to the rocket, the Road Runner,
 * power-ups, fourteen road sections, obstacles, scenery and roadblocks. Nearly every spawnable
 * object goes through Prefab, which takes it out of the scene so only its copies appear. Section
 * geometry comes from the constants below, with Shift giving the sideways offset of the aside
 * pieces. The winter race sets the game mode first, swaps one power-up, uses only the winter loop
 * roadblock and drops the end wall. SetProperties fills both the designer tool's GameProperties
 * and the one PutGamePropertiesInReach hides in a prefab GameManager.
 */
using System.Reflection;
using UnityEngine;

// The race levels: Game (desert, launch first) and GameWinter (winter start), and the race's GameProperties.
public static class RaceLevels
{
	// Road pieces: length along z (RoadManager adds bounds.size.z - 0.25), limit nodes every 10, four obstacle rows.
	const float SECTION_LENGTH = 60f;
	/// <summary>
	/// Limit nodes sit at z -30, -20, ..., 20 (NODES of them from the section's near end), so the
	/// last is 10 short of the far end; Shift divides by SECTION_LENGTH - NODE_SPACING (50) so its
	/// ramp ends exactly there.
	/// </summary>
	const float NODE_SPACING = 10f;
	const int NODES = 6;
	/// <summary>
	/// Row centres fall at z = -30 + 15 * (i + 0.5): -22.5, -7.5, 7.5 and 22.5.
	/// </summary>
	const int ROWS = 4;
	/// <summary>
	/// Lane spacing of obstacle rows: five lanes start at x -4 (-4, -2, 0, 2, 4), three lanes at -2
	/// (-2, 0, 2).
	/// </summary>
	const float LANE_WIDTH = 2f;
	/// <summary>
	/// Full sideways offset of the aside stretches: +3 for sections 7-9, -3 for 10-12.
	/// </summary>
	const float SIDE_SHIFT = 3f;

	/// <summary>
	/// Leaves StatsManager's game mode as it is.
	/// </summary>
	public static void Game()
	{
		Race(false);
	}

	public static void GameWinter()
	{
		// Set before any object of the winter scene exists.
		StatsManager.SetGameMode(true);
		Race(true);
	}

	// As after a race: a GameManager (kept out of the scene) whose GameProperties hold the race's values.
	public static void PutGamePropertiesInReach()
	{
		// ReferenceEquals skips any overloaded == on the engine's objects, so only a truly absent
		// instance leads to building a new manager.
		if (!ReferenceEquals(GameManager.GetInstance(), null))
		{
			return;
		}
		GameObject lObj = Build.Obj("GameManager");
		// GameProperties is added and filled before the GameManager component.
		GameProperties lProperties = lObj.AddComponent<GameProperties>();
		SetProperties(lProperties);
		GameManager lManager = lObj.AddComponent<GameManager>();
		// The object leaves the scene, so nothing of it runs as a live scene object.
		Host.MakePrefab(lObj);
		// Both fields are private, hence reflection: the static instance first, then the manager's
		// own properties link.
		typeof(GameManager).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, lManager);
		typeof(GameManager).GetField("mGameProperties", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(lManager, lProperties);
	}

	// The inspector values of the race, defined once: upgrade tables of 11 levels (0-10), costs of the 10 steps (3 for clothing).
	static void SetProperties(GameProperties aProperties)
	{
		// Upgrade tables are indexed by level 0-10, e.g. at level 3 fuel use is 15 per second and
		// max speed is raised by 4.5.
		aProperties.mRoadCanvas = new int[] { 0, 1, 2 };
		aProperties.mFuelConsumptionPerSecond = new int[] { 20, 18, 16, 15, 14, 12, 11, 10, 9, 8, 6 };
		aProperties.mFuelConsumptionUpgradeCost = new int[] { 500, 1000, 1500, 2000, 3000, 4000, 5000, 6500, 8000, 10000 };
		// One array instance serves all four devices and armor costs, so editing an element
		// changes every one of them.
		int[] lDeviceFuel = { 100, 90, 80, 70, 60, 50, 40, 35, 30, 25, 20 };
		int[] lDeviceCost = { 400, 800, 1200, 1600, 2400, 3200, 4000, 5000, 6500, 8000 };
		aProperties.mFuelConsumptionOfSpringDevice = lDeviceFuel;
		aProperties.mSpringDeviceUpgradeCost = lDeviceCost;
		aProperties.mFuelConsumptionOfRemoteDevice = lDeviceFuel;
		aProperties.mRemoteDeviceUpgradeCost = lDeviceCost;
		aProperties.mFuelConsumptionOfScissorsDevice = lDeviceFuel;
		aProperties.mScissorsDeviceUpgradeCost = lDeviceCost;
		aProperties.mFuelConsumptionOfRocketDevice = lDeviceFuel;
		aProperties.mRocketDeviceUpgradeCost = lDeviceCost;
		aProperties.mObstacleHitFuelConsumption = new int[] { 60, 55, 50, 45, 40, 35, 30, 25, 20, 15, 10 };
		aProperties.mRoadblockHitFuelConsumption = new int[] { 150, 140, 130, 120, 110, 100, 90, 80, 70, 60, 50 };
		aProperties.mArmorUpgradeCost = lDeviceCost;
		aProperties.mTimeToReachMaxSpeed = new float[] { 6f, 5.5f, 5f, 4.5f, 4f, 3.6f, 3.2f, 2.8f, 2.4f, 2f, 1.6f };
		aProperties.mMaxSpeedUpgrade = new float[] { 0f, 1.5f, 3f, 4.5f, 6f, 7.5f, 9f, 10.5f, 12f, 13.5f, 15f };
		aProperties.mAccelerationUpgradeCost = new int[] { 500, 1000, 1500, 2000, 3000, 4000, 5000, 6500, 8000, 10000 };
		aProperties.mClothingsUpgradeCost = new int[] { 5000, 10000, 20000 };

		// Single values shared by both races; only the tables above vary with upgrade level.
		aProperties.mFuelAtStart = 1000;
		aProperties.mMoneyAtStart = 1000;
		aProperties.mRoadLength = 100;
		aProperties.mNoObstacleAtStartLength = 100;
		aProperties.mRoadblockIsNearDistance = 40;
		aProperties.mDistanceFirstSectionEnd = 1500;
		aProperties.mDistanceSecondSectionEnd = 3000;
		aProperties.mDistanceThirdSectionEnd = 4500;
		aProperties.mBaseMaxSpeed = 30;
		aProperties.mSandMaxSpeed = 10;
		aProperties.mBaseMaxTurnSpeed = 8;
		aProperties.mBaseTurnAcceleration = 40;
		aProperties.mBaseTurnFriction = 0.85f;
		aProperties.mRoadHalfWidth = 4;
		aProperties.mThreeLaneHalfWidth = 2.5f;
		aProperties.mSandLaneWidth = 1;
	}

	static void Race(bool aWinter)
	{
		// mFx receives the 24 effect prefabs built by Effects.
		GameObject lFXManager = Build.Obj("FXManager");
		lFXManager.AddComponent<FXManager>().mFx = Effects();

		Camera lCamera = Build.Cam("Main Camera", new Vector3(0, 2, -4));
		// Add fills the GUI's empty texture, style, material and clip fields with 1x1
		// placeholders.
		Build.Add<InGameGUI>(lCamera.gameObject);
		lCamera.gameObject.AddComponent<GrayscaleEffect>().enabled = false;
		lCamera.gameObject.AddComponent<MotionBlur>();
		// Looping music that waits to be started; its clip is mMusicMain, set at the end of Race.
		AudioSource lMusic = lCamera.gameObject.AddComponent<AudioSource>();
		lMusic.playOnAwake = false;
		lMusic.loop = true;
		// Starts disabled, like the introduction camera below.
		Camera lFPSCamera = Build.Cam("FPSCamera", new Vector3(0, 1.7f, 0));
		lFPSCamera.enabled = false;
		Camera lIntroCamera = Build.Cam("IntroductionCamera", new Vector3(4, 2, -4));
		IntroductionGUI lIntroGUI = lIntroCamera.gameObject.AddComponent<IntroductionGUI>();
		// These four textures get sizes before Fill; Fill only touches null fields, so they keep
		// them while the rest become 1x1 placeholders.
		lIntroGUI.mLauncherTitle = Build.Tex("mLauncherTitle", 200, 40);
		lIntroGUI.mBigArrowTex = Build.Tex("mBigArrowTex", 64, 64);
		lIntroGUI.mSmallArrowTex = Build.Tex("mSmallArrowTex", 32, 32);
		lIntroGUI.mTitleFireTex = Build.Tex("mTitleFireTex", 262, 33);
		Build.Fill(lIntroGUI);
		lIntroCamera.gameObject.AddComponent<GrayscaleEffect>().enabled = false;
		lIntroCamera.enabled = false;

		GameObject lDesignerTool = Build.Obj("GameDesignerTool");
		// A second GameProperties with the same values as the one PutGamePropertiesInReach builds.
		SetProperties(lDesignerTool.AddComponent<GameProperties>());

		GameObject lSpeedEffect = Build.Obj("SpeedEffect", null, new Vector3(0, 1, 6));
		lSpeedEffect.AddComponent<ParticleEmitter>();
		// Only the renderer starts disabled; the emitter stays as added.
		lSpeedEffect.AddComponent<ParticleRenderer>().enabled = false;

		// Built first because the end section, the train, the metal panel and the manager all
		// share this one wreck prefab.
		GameObject lWreck = Wreck();
		GameManager lManager = Build.Add<GameManager>(Build.Obj("GameManager"));
		lManager.mCoyotePrefab = Rocket();
		lManager.mRoadrunnerPrefab = Prefab(Roadrunner("RoadRunner"));
		lManager.mPowerUpPrefabs = PowerUps(aWinter);
		// Six values, as many as the six power-up prefabs.
		lManager.mPowerUpLuck = new int[] { 40, 55, 65, 75, 92, 99 };
		// Fourteen sections, indexed as Section describes.
		lManager.mRoadSectionPrefabs = new GameObject[14];
		for (int i = 0; i < 14; i++)
		{
			lManager.mRoadSectionPrefabs[i] = Prefab(Section(i, aWinter, lWreck));
		}
		lManager.mObstaclesPrefabs = Obstacles();
		lManager.mEnvironmentObjectPrefabs = Scenery();
		// Winter has the single winter loop roadblock, the desert four others.
		lManager.mRoadblockPrefabs = aWinter ? new GameObject[] { WinterLoopRoadblock() } : new GameObject[] { Boulder(), Train(lWreck), MetalPanel(lWreck), RubberBandRoadblock() };
		// Two 8 by 3 by 3 wagon meshes.
		lManager.mTrainWagonPrefabs = new GameObject[] { Prefab(Mesh("Wagon01", null, new Vector3(8, 3, 3))), Prefab(Mesh("Wagon02", null, new Vector3(8, 3, 3))) };
		lManager.mGameDesignerTool = lDesignerTool;
		lManager.mCamera = lCamera;
		lManager.mFPSCamera = lFPSCamera;
		lManager.mCameraIntroduction = lIntroCamera;
		lManager.mFXManagerObject = lFXManager;
		lManager.mSpeedEffectObj = lSpeedEffect;
		lManager.mCoyoteLauncherPrefab = Launcher();
		lManager.mWreckPrefab = lWreck;
		lManager.mPlanePhysicPrefab = Prefab(Build.Mesh("PlanePhysic"));
		// in the scene: the launch destroys it as the Road Runner runs past
		lManager.mLauncherSpritePrefab = Build.Mesh("LauncherSprite");
		lManager.mExplosionMark = Prefab(Build.Mesh("ExplosionMark"));
		// The same clip object goes to the music source and to mMusicMain.
		lMusic.clip = lManager.mMusicMain = Build.Clip("mMusicMain", 60);
		lManager.mMusicIntro = Build.Clip("mMusicIntro", 20);
		lManager.mMusicFail = Build.Clip("mMusicFail", 10);
		lManager.mMusicSuccess = Build.Clip("mMusicSuccess", 10);
	}

	// A prefab: the object leaves the scene, Instantiate gives scene copies.
	static GameObject Prefab(GameObject aObj)
	{
		// Returns the same object so calls can be chained.
		Host.MakePrefab(aObj);
		return aObj;
	}

	static GameObject Mesh(string aName, GameObject aParent, Vector3 aSize)
	{
		GameObject lObj = Build.Mesh(aName, aParent);
		// The placeholder mesh's size, which its bounds then reflect.
		lObj.renderer.meshSize = aSize;
		return lObj;
	}

	static GameObject At(GameObject aObj, Vector3 aLocalPosition)
	{
		// Returns the object for chaining, as in RoadblockCamera.
		aObj.transform.localPosition = aLocalPosition;
		return aObj;
	}

	static BoxCollider Box(GameObject aObj, Vector3 aCenter, Vector3 aSize)
	{
		BoxCollider lBox = aObj.AddComponent<BoxCollider>();
		lBox.center = aCenter;
		lBox.size = aSize;
		return lBox;
	}

	// Placeholder clips "name", each with its length in seconds; names in aLoops loop.
	static Animation Clips(GameObject aObj, string[] aLoops, params object[] aNamesAndLengths)
	{
		// Reuses an existing Animation, so a second call on the same object adds clips to it
		// instead of a second component.
		Animation lAnimation = aObj.animation != null ? aObj.animation : aObj.AddComponent<Animation>();
		// Entries come in name, length pairs; lengths must be float literals, as the (float)
		// unboxing cast fails on a boxed int or double.
		for (int i = 0; i < aNamesAndLengths.Length; i += 2)
		{
			lAnimation.AddClip((string)aNamesAndLengths[i], (float)aNamesAndLengths[i + 1]);
		}
		foreach (string lLoop in aLoops)
		{
			// Every loop name must be one of the clips added above.
			lAnimation[lLoop].wrapMode = WrapMode.Loop;
		}
		return lAnimation;
	}

	/// <summary>
	/// For Clips calls where every clip plays once.
	/// </summary>
	static readonly string[] NO_LOOP = new string[0];

	static GameObject Particles(string aName, GameObject aParent)
	{
		// Emitter, animator and renderer, each left enabled.
		GameObject lObj = Build.Obj(aName, aParent);
		lObj.AddComponent<ParticleEmitter>();
		lObj.AddComponent<ParticleAnimator>();
		lObj.AddComponent<ParticleRenderer>();
		return lObj;
	}

	// FXManager.mFx: the slots the code spawns (literal numbers, FXDatabase.FX, FX_LIST); FX_BOOM is the almost-catch bubble.
	static GameObject[] Effects()
	{
		// Slots named FX_00 to FX_23.
		GameObject[] lEffects = new GameObject[24];
		for (int i = 0; i < lEffects.Length; i++)
		{
			lEffects[i] = Particles("FX_" + i.ToString("00"), null);
		}
		// The bubble component is added before the slots become prefabs; its three bubble meshes
		// are prefabs of their own.
		FXAlmostCatch lBubble = lEffects[(int)FX_LIST.FX_BOOM].AddComponent<FXAlmostCatch>();
		lBubble.mBubbleIn = Prefab(Build.Mesh("BubbleIn"));
		lBubble.mBubbleFull = Prefab(Build.Mesh("BubbleFull"));
		lBubble.mBubbleOut = Prefab(Build.Mesh("BubbleOut"));
		foreach (GameObject lEffect in lEffects)
		{
			Prefab(lEffect);
		}
		return lEffects;
	}

	// The coyote on his rocket: the parts CoyoteManager finds, a trigger box with the CollisionDetector.
	static GameObject Rocket()
	{
		// A 1 by 1 by 2 mesh raised half a unit; the trigger box, centred 0.25 up with height 1.5,
		// spans local y -0.5 to 1.
		GameObject lRocket = Mesh("Rocket", null, new Vector3(1, 1, 2));
		lRocket.transform.position = new Vector3(0, 0.5f, 0);
		lRocket.AddComponent<AudioSource>().playOnAwake = false;
		Box(lRocket, new Vector3(0, 0.25f, 0), new Vector3(1, 1.5f, 2)).isTrigger = true;
		lRocket.AddComponent<CollisionDetector>();

		GameObject lCoyote = Build.Obj("Coyote", lRocket, new Vector3(0, 0.3f, 0));
		// The coyote child carries the tag and the animations; the rocket root carries sound,
		// trigger and collision detection.
		lCoyote.tag = "Coyote";
		// Only idle and the ear idle loop; every other clip plays once.
		Clips(lCoyote, new string[] { "idle", "Coyote_Ear_Idle" },
			"idle", 1f, "Coyote_Ear_Idle", 1f, "Turn_left", 1f, "Turn_rigth", 1f, "Coyote_hit_left", 0.8f, "Coyote_Hit_Center", 0.8f,
			"Coyote_wacthisside", 1f, "Coyote_AlmostCatch", 1.5f, "Coyote_Ressort", 1f, "Coyote_RessortFallEnd", 0.8f,
			"RoadBlock_remote", 1.2f, "Coyote_Explode01", 3.2f, "Coyote_Explode02", 2f, "Coyote_Train", 2f, "Coyote_RubberBand", 3f,
			"Coyote_Boulder", 2f, "Coyote_WallEnd", 2f, "Coyote_InteractArb", 0.5f, "Coyote_ArbFail", 2f,
			"Winter_Run", 3.5f, "Winter_Start", 1f, "Winter_Hit", 0.8f, "Winter_IceLoop", 2.5f, "Winter_Death", 6f,
			"Winter_tryToCatch", 1.5f, "Winter_FallLoop", 2f);
		GameObject lMesh = Build.Mesh("CoyoteMesh", lCoyote);
		// Three materials, replacing the single one Build.Mesh set.
		lMesh.renderer.materials = new Material[] { Build.Mat("CoyoteMesh0"), Build.Mat("CoyoteMesh1"), Build.Mat("CoyoteMesh2") };
		Build.Mesh("CoyoteGogglesMesh", lCoyote);
		Build.Mesh("Prop_Detonator", lCoyote);
		Build.Mesh("Shadow", lCoyote);
		Build.Obj("CameraMoveTo", lCoyote, new Vector3(0, 1.5f, -3));
		GameObject lScissors = Build.Obj("Prop_Scissors", lCoyote);
		Clips(lScissors, NO_LOOP, "out", 0.5f, "hit", 0.5f);
		Build.Mesh("Prop_ScissorsMesh", lScissors);
		Build.Mesh("Prop_Handles", lCoyote);
		Build.Obj("SpotLeft", lCoyote, new Vector3(-0.3f, 0, 0));
		Build.Obj("SpotRight", lCoyote, new Vector3(0.3f, 0, 0));

		Build.Mesh("RocketShadow", lRocket);
		Build.Mesh("Prop_InstaWinter", lRocket);
		// Nine fire emitters, all one unit behind the rocket's centre, each starting disabled.
		foreach (string lSide in new string[] { "MAIN", "LEFT01", "LEFT02", "LEFT03", "LEFT04", "RIGHT01", "RIGHT02", "RIGHT03", "RIGHT04" })
		{
			At(Particles("FX_FIRE_" + lSide, lRocket), new Vector3(0, 0, -1)).GetComponent<ParticleEmitter>().enabled = false;
		}
		// Three tiers of each upgrade mesh, nine meshes in all.
		foreach (string lLevel in new string[] { "01", "05", "10" })
		{
			Build.Mesh("ArmorUpgrade" + lLevel, lRocket);
			Build.Mesh("FuelUpgrade" + lLevel, lRocket);
			Build.Mesh("SpeedUpgrade" + lLevel, lRocket);
		}
		return Prefab(lRocket);
	}

	static GameObject Roadrunner(string aName)
	{
		// Used twice: as the manager's prefab and as the end section's own copy, which stays a
		// child of that section.
		GameObject lRoadrunner = Build.Obj(aName);
		Clips(lRoadrunner, new string[] { "Run" }, "Flee", 0.6f, "Run", 0.5f, "Ending", 2.5f);
		Build.Mesh("RoadRunnerMesh", lRoadrunner);
		return lRoadrunner;
	}

	// The launcher of the introduction, with the points IntroductionSequence snaps to.
	static GameObject Launcher()
	{
		GameObject lLauncher = Build.Mesh("CoyoteLauncher");
		Clips(lLauncher, NO_LOOP, "Arbalete_Sling01", 0.5f, "Arbalete_Sling02", 0.5f, "Arbalete_Sling03", 0.5f,
			"Arbalete_Throw01", 1f, "Arbalete_Throw02", 1f, "Arbalete_Throw03", 1f, "Arbalete_Fail", 2f);
		Build.Obj("Dummy01", lLauncher, new Vector3(0, 0.5f, 0));
		Build.Obj("RoadRunnerSnapStart", lLauncher, new Vector3(3, 0, 4));
		Build.Obj("RoadRunnerSnapEnd", lLauncher, new Vector3(0, 0, 8));
		// Each camera point carries a rotation as well as a position.
		Build.Obj("CameraSnap", lLauncher, new Vector3(5, 2.5f, -5)).transform.eulerAngles = new Vector3(15, -40, 0);
		Build.Obj("CameraSnapTo", lLauncher, new Vector3(3, 1.5f, -3)).transform.eulerAngles = new Vector3(10, -40, 0);
		Build.Obj("CameraSnapStart", lLauncher, new Vector3(0, 1.5f, -4)).transform.eulerAngles = new Vector3(15, 0, 0);
		return Prefab(lLauncher);
	}

	static GameObject Wreck()
	{
		GameObject lWreck = Build.Obj("Wreck");
		// Three parts, each with its own Rigidbody.
		for (int i = 1; i <= 3; i++)
		{
			Build.Mesh("WreckPart0" + i, lWreck).AddComponent<Rigidbody>();
		}
		return Prefab(lWreck);
	}

	// The six power-ups in PowerUpManager.PowerType order, each with its "FX_PowerUp" particles.
	static GameObject[] PowerUps(bool aWinter)
	{
		// Index 4 becomes the energy drink in winter but keeps the "Fuel" tag, so only its name
		// changes.
		string[] lNames = { "Credit", "SpeedBoost", "MiniCoyote", "Invincibility", aWinter ? "EnergyDrink" : "FuelBarrel", "MegaBoost" };
		string[] lTags = { "Credit", "SpeedBoost", "MiniCoyote", "Invincibility", "Fuel", "MegaBoost" };
		GameObject[] lPowerUps = new GameObject[lNames.Length];
		for (int i = 0; i < lNames.Length; i++)
		{
			GameObject lPowerUp = Build.Mesh("PowerUp" + lNames[i]);
			lPowerUp.tag = lTags[i];
			Box(lPowerUp, new Vector3(0, 1, 0), new Vector3(1.5f, 2, 1.5f));
			// Each power-up carries its particles as a child named FX_PowerUp.
			Build.Obj("FX_PowerUp", lPowerUp).AddComponent<ParticleEmitter>();
			lPowerUps[i] = Prefab(lPowerUp);
		}
		return lPowerUps;
	}

	// The obstacles; the piano and the anvil fall from the sky.
	static GameObject[] Obstacles()
	{
		// The full piano is tagged and made a prefab; the broken piano and the anvil are prefabs
		// shared by the obstacles below.
		GameObject lPiano = Build.Mesh("Piano");
		lPiano.tag = "Piano";
		Prefab(lPiano);
		GameObject lBroken = Prefab(Build.Mesh("PianoBroken"));
		GameObject lAnvil = Prefab(Build.Mesh("Anvil"));
		string[] lTags = { "PianoObs", "TNTObs", "AnvilObs", "BearTrapObs", "CactusObs", "RockObs" };
		GameObject[] lObstacles = new GameObject[lTags.Length];
		for (int i = 0; i < lTags.Length; i++)
		{
			GameObject lObstacle = Mesh(lTags[i], null, new Vector3(1.5f, 1.5f, 1.5f));
			lObstacle.tag = lTags[i];
			Box(lObstacle, new Vector3(0, 1, 0), new Vector3(1.5f, 2, 1.5f));
			// Only these two obstacles fall; each has one possible falling object, and both get
			// the broken-piano prefab.
			if (lTags[i] == "PianoObs" || lTags[i] == "AnvilObs")
			{
				FallingObjectObstacle lFalling = lObstacle.AddComponent<FallingObjectObstacle>();
				lFalling.mPossibleObjectsPrefab = new GameObject[] { lTags[i] == "PianoObs" ? lPiano : lAnvil };
				lFalling.mPianoBroken = lBroken;
			}
			lObstacles[i] = Prefab(lObstacle);
		}
		return lObstacles;
	}

	// The 20 scenery objects in RoadManager's ranges: mountains 0-7, tunnel 8-13, canyon 14-16, winter 17-18, sand 19.
	static GameObject[] Scenery()
	{
		GameObject[] lScenery = new GameObject[20];
		for (int i = 0; i < lScenery.Length; i++)
		{
			// Kind by index, e.g. i = 15 gives "CanyonRock15", i = 19 "SandDune19".
			string lKind = i < 8 ? "Mountain" : i < 14 ? "TunnelWall" : i < 17 ? "CanyonRock" : i < 19 ? "SnowPine" : "SandDune";
			lScenery[i] = Prefab(Mesh(lKind + i.ToString("00"), null, new Vector3(4, 4, 4)));
		}
		return lScenery;
	}

	// Road section aIndex as RoadManager numbers them: 0 straight; 1-3 canyon in/middle/out, 4-6 tunnel in/middle/out
	// (three lanes in between); 7-9 and 10-12 the road moving aside and back; 13 the end (the wall with the EndSection, desert only).
	static GameObject Section(int aIndex, bool aWinter, GameObject aWreck)
	{
		// Mesh length is 60.25, so a length read as bounds size minus 0.25 comes out at exactly
		// 60.
		GameObject lSection = Mesh("RoadSection" + aIndex.ToString("00"), null, new Vector3(12, 0.1f, SECTION_LENGTH + 0.25f));
		// Sections other than 1-6 keep their default tag.
		bool lCanyon = aIndex >= 1 && aIndex <= 3;
		bool lTunnel = aIndex >= 4 && aIndex <= 6;
		if (lCanyon)
		{
			lSection.tag = "IsCanyon";
		}
		if (lTunnel)
		{
			lSection.tag = "IsTunnel";
		}
		// In/middle/out piece of a canyon, tunnel or aside stretch: the narrowing or the shift happens along the in and out pieces.
		int lStep = (aIndex - 1) % 3;
		// For section 0, lStep is (0 - 1) % 3 = -1 (C# keeps the sign), and for 13 it is 0; both
		// have lSide 0 and do not narrow, so neither step value changes anything.
		bool lNarrows = lCanyon || lTunnel;
		float lSide = aIndex >= 7 && aIndex <= 9 ? SIDE_SHIFT : aIndex >= 10 && aIndex <= 12 ? -SIDE_SHIFT : 0;

		GameObject lLimits = Build.Obj("LimitHolder", lSection);
		lLimits.tag = "LimitHolder";
		for (int i = 0; i < NODES; i++)
		{
			// Node i at z -30 + 10i: -30 for node 0, 20 for node 5.
			float lZ = -SECTION_LENGTH / 2 + NODE_SPACING * i;
			GameObject lNode = Build.Obj("LimitNode0" + i, lLimits, new Vector3(Shift(lSide, lStep, lZ), 0, lZ));
			// Three-lane nodes: all six on a middle piece, nodes 3-5 (z 0 to 20) on an in piece,
			// nodes 0-2 (z -30 to -10) on an out piece.
			if (lNarrows && (lStep == 1 || (lStep == 0 && i >= NODES / 2) || (lStep == 2 && i < NODES / 2)))
			{
				lNode.tag = "IsThreeLane";
			}
		}

		// Winter overrides every section type; otherwise canyon and tunnel pieces get their own,
		// the rest mountains.
		int lType = aWinter ? (int)EnvObjLevelType.WINTER : lCanyon ? (int)EnvObjLevelType.CANYON : lTunnel ? (int)EnvObjLevelType.TUNNEL : (int)EnvObjLevelType.MOUNTAINS;
		// Four corner points at x ±14, z ±15 following the shift; only the straight section's
		// first point has chance 1, the sand point 0.3.
		EnvironmentPoint(lSection, new Vector3(-14 + Shift(lSide, lStep, -15), 0, -15), lType, aIndex == 0 ? 1f : 0.6f);
		EnvironmentPoint(lSection, new Vector3(14 + Shift(lSide, lStep, -15), 0, -15), lType, 0.6f);
		EnvironmentPoint(lSection, new Vector3(-14 + Shift(lSide, lStep, 15), 0, 15), lType, 0.6f);
		EnvironmentPoint(lSection, new Vector3(14 + Shift(lSide, lStep, 15), 0, 15), lType, 0.6f);
		EnvironmentPoint(lSection, new Vector3(-7 + Shift(lSide, lStep, 0), 0, 0), (int)EnvObjLevelType.SAND, 0.3f);

		// Obstacle rows: five lanes, three in a canyon or tunnel (RoadManager counts them on its own state)
		bool lRowsThreeLane = lNarrows && lStep < 2;
		for (int i = 0; i < ROWS; i++)
		{
			float lZ = -SECTION_LENGTH / 2 + SECTION_LENGTH / ROWS * (i + 0.5f);
			// Example: section 7 (in, side 3), row 0 at z -22.5: lAlong 7.5 / 50 = 0.15, shift
			// 0.45, so x = -4 + 0.45 = -3.55.
			float lX = (lRowsThreeLane ? -LANE_WIDTH : -2 * LANE_WIDTH) + Shift(lSide, lStep, lZ);
			GameObject lRow = Build.Obj("ObstaclePoint0" + i, lSection, new Vector3(lX, 0, lZ));
			lRow.tag = "ObstaclePoint";
			ObstacleGenerator lGenerator = lRow.AddComponent<ObstacleGenerator>();
			// Lane count matches the row's start x: three or five positions, LANE_WIDTH apart.
			lGenerator.mNumberObstacleMax = lRowsThreeLane ? 3 : 5;
			lGenerator.mDistanceBetween = LANE_WIDTH;
		}

		// Only the desert gets the wall and EndSection; winter section 13 is a plain straight.
		if (aIndex == 13 && !aWinter)
		{
			Mesh("EndWall", lSection, new Vector3(12, 8, 1));
			EndSection lEnd = Build.Add<EndSection>(lSection);
			// Add has already put 1x1 placeholder textures in these fields; here they get their
			// sizes.
			lEnd.mFinishedTex.width = 250;
			lEnd.mFinishedTex.height = 50;
			lEnd.mWinterChaseUnlockedTex.width = 262;
			lEnd.mWinterChaseUnlockedTex.height = 50;
			lEnd.mCamera = At(Build.Obj("EndCamera", lSection), new Vector3(6, 3, -25)).AddComponent<Camera>();
			lEnd.mWreckPrefab = aWreck;
			lEnd.mAnimatedTumbleWeed = At(Build.Mesh("TumbleWeed", lSection), new Vector3(-6, 0, -5));
			Clips(lEnd.mAnimatedTumbleWeed, new string[] { "Roll" }, "Roll", 2f);
			lEnd.mRoadrunner = Roadrunner("EndRoadRunner");
			// Parented to the section, so it goes along when the section becomes a prefab.
			lEnd.mRoadrunner.transform.parent = lSection.transform;
			lEnd.mRoadrunner.transform.localPosition = new Vector3(2, 0, -2);
		}
		return lSection;
	}

	// The road's sideways offset at local z of an aside piece: moving over along the in piece, back along the out piece.
	static float Shift(float aSide, int aStep, float aZ)
	{
		// lAlong runs from 0 at z -30 to 1 at z 20 and stays 1 beyond; e.g. z 0 gives 0.6, so an
		// in piece with side 3 is shifted 1.8 and an out piece 1.2.
		float lAlong = Mathf.Clamp01((aZ + SECTION_LENGTH / 2) / (SECTION_LENGTH - NODE_SPACING));
		return aStep == 0 ? aSide * lAlong : aStep == 1 ? aSide : aSide * (1 - lAlong);
	}

	static void EnvironmentPoint(GameObject aSection, Vector3 aLocalPosition, int aType, float aChance)
	{
		GameObject lPoint = Build.Obj("EnvironmentPoint", aSection, aLocalPosition);
		lPoint.tag = "EnvironmentPoint";
		// Every point gets the same scale, rotation and offset ranges; only type and chance
		// differ.
		EnvironmentSpawner lSpawner = lPoint.AddComponent<EnvironmentSpawner>();
		lSpawner.mType = aType;
		lSpawner.mRandom = aChance;
		lSpawner.mScaleFactorRange = new Vector2(1, 1.5f);
		lSpawner.mRotationYRange = new Vector2(0, 360);
		lSpawner.mOffsetMinRange = new Vector3(-2, 0, -5);
		lSpawner.mOffsetMaxRange = new Vector3(2, 0, 5);
	}

	static Camera RoadblockCamera(GameObject aRoadblock, Vector3 aLocalPosition)
	{
		// Named after the roadblock, e.g. "BoulderCamera", and placed as its child.
		return At(Build.Obj(aRoadblock.name + "Camera", aRoadblock), aLocalPosition).AddComponent<Camera>();
	}

	// The boulder falls beside the road: the roadblock sits 10 to the left of its rock (RoadManager moves it by -10).
	static GameObject Boulder()
	{
		GameObject lRoadblock = Build.Obj("Boulder");
		lRoadblock.tag = "Boulder";
		Clips(lRoadblock, NO_LOOP, "Boulder_Fall", 1.5f);
		// The box, the rock mesh and the shadow holder all sit at x 10, away from the roadblock's
		// origin.
		Box(lRoadblock, new Vector3(10, 1, 0), new Vector3(4, 2, 2));
		Mesh("RB_Boulder", lRoadblock, new Vector3(4, 4, 4)).transform.localPosition = new Vector3(10, 0, 0);
		Build.Mesh("RB_BoulderShadow", Build.Obj("BoulderShadowHolder", lRoadblock, new Vector3(10, 0, 0)));
		Boulder lBoulder = lRoadblock.AddComponent<Boulder>();
		lBoulder.mCamera = RoadblockCamera(lRoadblock, new Vector3(16, 2, -8));
		GameObject lMissile = Build.Mesh("Missile");
		Particles("MissileTrail", lMissile);
		// The missile and its trail child become one prefab.
		lBoulder.mMissilePrefab = Prefab(lMissile);
		return Prefab(lRoadblock);
	}

	static GameObject Train(GameObject aWreck)
	{
		GameObject lRoadblock = Build.Obj("Train");
		lRoadblock.tag = "Train";
		// A 20-long box across the road.
		Box(lRoadblock, new Vector3(0, 1, 0), new Vector3(20, 2, 3));
		TrainManager lTrain = lRoadblock.AddComponent<TrainManager>();
		lTrain.mCamera = RoadblockCamera(lRoadblock, new Vector3(8, 3, -12));
		lTrain.mTrainTrackPrefab = Prefab(Mesh("TrainTrack", null, new Vector3(4, 0.2f, 2)));
		lTrain.mWreckPrefab = aWreck;
		GameObject lSound = Build.Obj("TrainSound");
		lSound.AddComponent<AudioSource>().playOnAwake = false;
		// A sound object the train spawns, its source silent until played.
		lTrain.mTrainSoundPrefab = Prefab(lSound);
		return Prefab(lRoadblock);
	}

	static GameObject MetalPanel(GameObject aWreck)
	{
		GameObject lRoadblock = Build.Mesh("MetalPanel");
		lRoadblock.tag = "MetalPanel";
		// Idle and Idle02 loop; Out, In and Hit play once.
		Clips(lRoadblock, new string[] { "Idle", "Idle02" }, "Out", 0.5f, "Idle", 1f, "In", 0.5f, "Hit", 0.5f, "Idle02", 1f);
		Box(lRoadblock, new Vector3(0, 1.5f, 0), new Vector3(10, 3, 1));
		Build.Mesh("RB_MetalPlateBeams", lRoadblock);
		Build.Mesh("RB_MetalPlateCoyote", lRoadblock);
		MetalPlate lPlate = lRoadblock.AddComponent<MetalPlate>();
		lPlate.mCamera = RoadblockCamera(lRoadblock, new Vector3(4, 2, -10));
		lPlate.mWrecks = new GameObject[] { aWreck };
		return Prefab(lRoadblock);
	}

	static GameObject RubberBandRoadblock()
	{
		GameObject lRoadblock = Build.Obj("RubberBand");
		lRoadblock.tag = "RubberBand";
		Clips(lRoadblock, NO_LOOP, "out", 1f, "Hit", 2f);
		Box(lRoadblock, new Vector3(0, 1, 0), new Vector3(10, 2, 1));
		GameObject lBand = Build.Mesh("RubBand_Main", lRoadblock);
		// End bone half a unit up on the band mesh.
		Build.Obj("RubBand_bn_l_End", lBand, new Vector3(0, 0.5f, 0));
		RubberBand lRubberBand = lRoadblock.AddComponent<RubberBand>();
		lRubberBand.mCamera = RoadblockCamera(lRoadblock, new Vector3(4.5f, 1, -0.8f));
		return Prefab(lRoadblock);
	}

	static GameObject WinterLoopRoadblock()
	{
		GameObject lRoadblock = Mesh("WinterLoop", null, new Vector3(8, 8, 4));
		lRoadblock.tag = "WinterLoop";
		// Besides its tag, the winter loop has only its mesh and this component; no collider or
		// camera is added.
		lRoadblock.AddComponent<WinterLoop>();
		return Prefab(lRoadblock);
	}
}
