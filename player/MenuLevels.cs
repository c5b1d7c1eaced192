/*
 * Builds each menu level from placeholder objects: a camera, the level's GUI script added with
 * Build.Add so its empty public texture, style, material and clip fields get blank placeholders,
 * and the named objects then assigned to that script's fields. Instructions, Options and
 * EndRaceResult share Build.Panel, which also moves the camera it is given to the panel's
 * CameraSnap node, so each of them makes its camera first. UpgradeMenu and EndRaceResult call
 * RaceLevels.PutGamePropertiesInReach before building anything. Extra cameras start disabled or on
 * an inactive object, so Main Camera is the only one in play at first.
 */
using UnityEngine;

// Builders of the menu levels: only what their scripts look up.
public static class MenuLevels
{
	// The first scene: the load percentage, then MainMenu (LoadingScreenGUI loads it).
	public static void LoadingScreen()
	{
		Build.Cam("Main Camera", Vector3.zero);
		Build.Add<LoadingScreenGUI>(Build.Obj("LoadingScreenGUI"));
	}

	public static void MainMenu()
	{
		Camera lCamera = Build.Cam("Main Camera", new Vector3(0, 2, -10));
		AudioSource lMusic = lCamera.gameObject.AddComponent<AudioSource>();
		lMusic.clip = Build.Clip("MusicMainMenu", 60);
		lMusic.loop = true;
		// With playOnAwake off, the music doesn't start when the scene starts; whatever plays it
		// later gets a 60-second clip that repeats.
		lMusic.playOnAwake = false;
		MainMenuGUI lMenu = Build.Add<MainMenuGUI>(lCamera.gameObject);
		// This 128 by 128 texture replaces whatever Fill put in mLoaderTex when Build.Add ran.
		lMenu.mLoaderTex = Build.Tex("mLoaderTex", 128, 128);

		lMenu.mInstaWinterCamera = Build.Cam("InstaWinterCamera", new Vector3(0, 2, 15));
		lMenu.mInstaWinterCamera.enabled = false;
		lMenu.mMainMenuCoyotePos = Build.Obj("MainMenuCoyotePos", null, new Vector3(0, 0, 0));
		lMenu.mInstaWinterCoyotePos = Build.Obj("InstaWinterCoyotePos", null, new Vector3(0, 0, 20));
		lMenu.mInstaWinterObj = Build.Mesh("InstaWinter");
		// InstaWinter sits one unit past InstaWinterCoyotePos along z (21 against 20).
		lMenu.mInstaWinterObj.transform.position = new Vector3(0, 0, 21);
		GameObject lFX = Build.Obj("FX_InstaWinter");
		Host.MakePrefab(lFX);
		lMenu.mFXInstaWinter = lFX;

		GameObject lCoyote = Build.Mesh("Coyote");
		Animation lCoyoteAnimation = lCoyote.AddComponent<Animation>();
		lCoyoteAnimation.AddClip("Coyote_IdleMenu", 2).wrapMode = WrapMode.Loop;
		lCoyoteAnimation.AddClip("Coyote_AcceptMenu", 1.5f);
		lCoyoteAnimation.AddClip("Coyote_InstantWinter", 2.5f);
		lMenu.mCoyote = lCoyote;

		// the crate that falls with the rocket (or the insta-winter box, or the ACME suitcase)
		GameObject lCrate = Build.Obj("Crate", null, new Vector3(1, 0, 1));
		lCrate.AddComponent<Animation>().AddClip("Crate_Fall", 1.5f);
		GameObject lBottom = Build.Obj("Crate_Bottom", lCrate);
		// Mesh returns the new object, so each nested call parents the outer mesh under the inner
		// one: Crate_Bottom/Prop_InstaWinter/Prop_InstaWinter02 is a path Transform.Find can
		// follow from Crate.
		Build.Mesh("Prop_InstaWinter02", Build.Mesh("Prop_InstaWinter", lBottom));
		Build.Mesh("Rocket_MainBone", Build.Obj("Rocket", lBottom));
		Build.Mesh("SuitCaseAcmeB", Build.Mesh("SuitCaseAcme", lBottom));
		lMenu.mCrate = lCrate;

		GameObject lScene = Build.Obj("MainMenu_Scene");
		Build.Mesh("MainMenu_Mesh01", lScene);
		Build.Mesh("MainMenu_Mesh02", lScene);
		Build.Mesh("MainMenu_Rock05", lScene);
		lMenu.mMainMenuObject = lScene;
		lMenu.mMainMenuSnow = Build.Mesh("MainMenu_Snow");

		lMenu.mGotoCamera = Build.Obj("GotoCamera", null, new Vector3(0, 2, -6));
		lMenu.mGotoCamera2 = Build.Obj("GotoCamera2", null, new Vector3(1, 1.5f, -2));
		lMenu.mGotoCameraSuitcase = Build.Obj("GotoCameraSuitcase", null, new Vector3(1, 1, -1));
	}

	public static void Instructions()
	{
		Camera lCamera = Build.Cam("Main Camera", Vector3.zero);
		InstructionsGUI lGUI = Build.Add<InstructionsGUI>(lCamera.gameObject);
		lGUI.mCamera = lCamera;
		// Panel moves the camera to CameraSnap at (0, 0, -10), so the Vector3.zero it was made at
		// doesn't last.
		lGUI.mPanel = Build.Panel(lCamera);
		lGUI.mScene = Build.Mesh("SceneWinter");
		lGUI.mSceneGround = Build.Mesh("SceneGround");

		// the paint sequence before the first race
		lGUI.mCameraPaintSequence = Build.Cam("CameraPaintSequence", new Vector3(0, 2, -40));
		lGUI.mCameraPaintSequence.enabled = false;
		lGUI.mMoveToPoint = Build.Obj("PaintMoveToPoint", null, new Vector3(0, 1, -36));
		lGUI.mPaintBucket = Build.Mesh("PaintBucket");
		lGUI.mPaintBucket.transform.position = new Vector3(0, 0, -34);
		lGUI.mPaintBucket.active = false;
		lGUI.mTimeToMove = 1;
	}

	public static void Options()
	{
		Camera lCamera = Build.Cam("Main Camera", Vector3.zero);
		OptionsGUI lGUI = Build.Add<OptionsGUI>(lCamera.gameObject);
		lGUI.mCamera = lCamera;
		lGUI.mPanel = Build.Panel(lCamera);
		lGUI.mSceneWinter = Build.Mesh("SceneWinter");
		lGUI.mSceneGround = Build.Mesh("SceneGround");
	}

	// The ACME store: the intro camera flies by the rocket and the suitcase, then the store camera and its GUI take over.
	public static void UpgradeMenu()
	{
		RaceLevels.PutGamePropertiesInReach();
		Camera lCamera = Build.Cam("Main Camera", new Vector3(-6, 3, -12));
		UpgradeScreenCamera lIntro = Build.Add<UpgradeScreenCamera>(lCamera.gameObject);
		lIntro.mNode01 = Build.Obj("CameraNode01", null, new Vector3(-4, 2, -8));
		lIntro.mNode02 = Build.Obj("CameraNode02", null, new Vector3(3, 1.5f, -5));
		lIntro.mNode03 = Build.Obj("CameraNode03", null, new Vector3(0, 1, -4));
		lIntro.mLookAt = Build.Obj("CameraLookAt", null, new Vector3(0, 1, 0));
		GameObject lSuitcase = Build.Obj("SuitCaseAcme", null, new Vector3(2, 0, 0));
		Build.Mesh("SuitCaseAcme_Goggles", lSuitcase);
		Build.Mesh("SuitCaseAcme_Skate", lSuitcase);
		Build.Mesh("SuitCaseAcme_Suit", lSuitcase);
		lIntro.mClothingSuitcase = lSuitcase;

		Camera lStoreCamera = Build.Cam("CameraUpgrade", new Vector3(0, 1, -4));
		UpgradeScreenGUI lStore = Build.Add<UpgradeScreenGUI>(lStoreCamera.gameObject);
		// The store camera and the UpgradeScreenGUI on it start on an inactive object, after
		// Build.Add has already filled the script; the intro script gets that object as
		// mCameraUpgrade.
		lStoreCamera.gameObject.active = false;
		lIntro.mCameraUpgrade = lStoreCamera.gameObject;

		GameObject lDevices = Build.Obj("RocketScene");
		Build.Mesh("RocketScene_Ressort", lDevices);
		Build.Mesh("RocketScene_Scisors", lDevices);
		Build.Mesh("RocketScene_Detonator", lDevices);
		Build.Mesh("RocketScene_Missile", lDevices);
		lStore.mSceneUpgrade = lDevices;

		// the rocket's upgrade meshes, one a level: shown up to the level bought
		GameObject lRocket = Build.Mesh("Rocket");
		for (int i = 1; i <= 10; i++)
		{
			// i.ToString("00") pads to two digits, so the ten passes make ArmorUpgrade01 to
			// ArmorUpgrade10, and likewise for fuel and speed: 30 children of Rocket.
			Build.Mesh("ArmorUpgrade" + i.ToString("00"), lRocket);
			Build.Mesh("FuelUpgrade" + i.ToString("00"), lRocket);
			Build.Mesh("SpeedUpgrade" + i.ToString("00"), lRocket);
		}
		lStore.mRocket = lRocket;
	}

	public static void EndRaceResult()
	{
		RaceLevels.PutGamePropertiesInReach();
		Camera lCamera = Build.Cam("Main Camera", Vector3.zero);
		EndRaceResultGUI lGUI = Build.Add<EndRaceResultGUI>(lCamera.gameObject);
		lGUI.mCamera = lCamera;
		// As in Instructions, Panel moves the camera from the origin to CameraSnap.
		lGUI.mPanel = Build.Panel(lCamera);
		lGUI.mGround = Build.Mesh("Ground");
		lGUI.mSnowMesh = Build.Mesh("SnowMesh");
	}
}
