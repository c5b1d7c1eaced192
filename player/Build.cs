using System.Reflection;
using UnityEngine;

// Small helpers for the level builders: objects, placeholder art, clips, styles.
static class Build
{
	// Every sound name the game's code plays (SoundFXManager.PlaySound and the like).
	public static readonly string[] SoundNames =
	{
		"ActivateROCKET", "ActivateRemote", "ActivateSCISSORS", "ActivateSPRING", "ArbaletArming", "ArbaletExplode",
		"ArbaletLaunch", "BeepBeep", "CashAccumulating", "CashCollect", "CoyoteFallGround", "CoyoteSlidingGround",
		"Debris", "Explosion", "FrostWave", "HeatWave", "Hit1", "Hit2", "HitBoulder", "HitMetalPlate", "HitPiano",
		"HitRubber", "HitRubber2", "Laptop", "MenuSelect", "PUEnergyDrink", "PUFuelBarrel", "PUInvincibility",
		"PUMiniCoyote", "PUSpeedBoost", "PaintBucket", "RoadRunnerSpeedBoost", "RockExplode", "RocketLoopHigh",
		"RocketLoopLow", "RocketLoopMedium", "SkateLeftFoot1", "SkateLeftFoot2", "SkateRightFoot1", "SkateRightFoot2",
		"SliderSliding", "SliderStopGreen", "SliderStopRed", "SliderStopYellow", "SliderUpgrade", "Suitcase",
		"TrainLoop", "TumbleWeed", "WoodenCrate"
	};

	public static GameObject Obj(string aName, GameObject aParent = null)
	{
		return Obj(aName, aParent, Vector3.zero);
	}

	// A GameObject at a local position under aParent (world position when no parent).
	public static GameObject Obj(string aName, GameObject aParent, Vector3 aLocalPosition)
	{
		GameObject lObj = new GameObject(aName);
		if (aParent != null)
		{
			lObj.transform.parent = aParent.transform;
		}
		lObj.transform.localPosition = aLocalPosition;
		return lObj;
	}

	// A GameObject with a renderer (placeholder mesh).
	public static GameObject Mesh(string aName, GameObject aParent = null)
	{
		GameObject lObj = Obj(aName, aParent);
		lObj.AddComponent<Renderer>().material = Mat(aName);
		return lObj;
	}

	public static Camera Cam(string aName, Vector3 aPosition)
	{
		return Obj(aName, null, aPosition).AddComponent<Camera>();
	}

	public static Texture2D Tex(string aName, int aWidth = 1, int aHeight = 1)
	{
		Texture2D lTex = new Texture2D(aWidth, aHeight);
		lTex.name = aName;
		return lTex;
	}

	public static Texture[] Texs(string aName, int aCount)
	{
		Texture[] lTexs = new Texture[aCount];
		for (int i = 0; i < aCount; i++)
		{
			lTexs[i] = Tex(aName + i);
		}
		return lTexs;
	}

	public static GUIStyle Style(string aName)
	{
		GUIStyle lStyle = new GUIStyle();
		lStyle.normal.background = Tex(aName);
		lStyle.hover.background = Tex(aName + "Hover");
		lStyle.active.background = Tex(aName + "Active");
		return lStyle;
	}

	public static Material Mat(string aName)
	{
		Material lMat = new Material();
		lMat.name = aName;
		return lMat;
	}

	public static AudioClip Clip(string aName, float aLength = 1f)
	{
		return new AudioClip(aName, aLength);
	}

	// Gives every empty public Texture, GUIStyle, Material and AudioClip field a blank placeholder named after the field.
	public static T Fill<T>(T aComponent) where T : Component
	{
		foreach (FieldInfo lField in aComponent.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (lField.GetValue(aComponent) != null)
			{
				continue;
			}
			System.Type lType = lField.FieldType;
			if (lType == typeof(Texture) || lType == typeof(Texture2D))
			{
				lField.SetValue(aComponent, Tex(lField.Name));
			}
			else if (lType == typeof(GUIStyle))
			{
				lField.SetValue(aComponent, Style(lField.Name));
			}
			else if (lType == typeof(Material))
			{
				lField.SetValue(aComponent, Mat(lField.Name));
			}
			else if (lType == typeof(AudioClip))
			{
				lField.SetValue(aComponent, Clip(lField.Name));
			}
		}
		return aComponent;
	}

	// Adds a component of type T to aObj and fills its placeholder fields.
	public static T Add<T>(GameObject aObj) where T : Component
	{
		return Fill(aObj.AddComponent<T>());
	}

	// What the first scene holds and every level relies on: the digits, the sounds,
	// and (kept across loads once made) the CameraUtils and the page's WebBrowserBridge.
	public static void Globals()
	{
		GameObject lHolders = Obj("Holders");
		NumberWriterHolder lNumbers = lHolders.AddComponent<NumberWriterHolder>();
		lNumbers.mSmallNumbers = Texs("mSmallNumbers", 10);
		lNumbers.mBigNumbers = Texs("mBigNumbers", 10);
		lNumbers.mNumbersBearingSmall = new float[] { 2, 4, 2, 2, 2, 2, 2, 2, 2, 2 };
		lNumbers.mNumbersBearingBig = new float[] { 4, 8, 4, 4, 4, 4, 4, 4, 4, 4 };

		AudioClip[] lClips = new AudioClip[SoundNames.Length];
		for (int i = 0; i < lClips.Length; i++)
		{
			lClips[i] = Clip(SoundNames[i]);
		}
		// AudioHolder is internal to the game's assembly: added by name
		Component lAudio = lHolders.AddComponent("AudioHolder");
		lAudio.GetType().GetField("mSoundFX").SetValue(lAudio, lClips);

		if (Find<CameraUtils>() == null)
		{
			Obj("CameraUtils").AddComponent<CameraUtils>();
		}
		if (Find<WebBrowserBridge>() == null)
		{
			Obj("WebBrowserBridge").AddComponent<WebBrowserBridge>();
		}
	}

	// The first live scene object's component of type T, or null.
	public static T Find<T>() where T : Component
	{
		foreach (GameObject lObj in Host.SceneObjects())
		{
			T lComponent = lObj.GetComponent<T>();
			if (lComponent != null)
			{
				return lComponent;
			}
		}
		return null;
	}

	// The camera-move nodes of a menu panel (InstructionsGUI, OptionsGUI, EndRaceResultGUI):
	// the camera flies CameraStart -> CameraArrives -> CameraSnap, and to CameraLeave -> CameraEnd for the next page.
	// Instruction1 is placed where aCamera, at CameraSnap, sees it at (55.4, 305.4): the group origin the scripts use on other screen sizes.
	public static GameObject Panel(Camera aCamera)
	{
		GameObject lPanel = Obj("Panel");
		Obj("CameraStart", lPanel, new Vector3(-20, 0, -10));
		Obj("CameraArrives", lPanel, new Vector3(-2, 0, -10));
		GameObject lSnap = Obj("CameraSnap", lPanel, new Vector3(0, 0, -10));
		Obj("CameraLeave", lPanel, new Vector3(2, 0, -10));
		Obj("CameraEnd", lPanel, new Vector3(20, 0, -10));
		Obj("CameraLookAt", lPanel, Vector3.zero);
		aCamera.transform.position = lSnap.transform.position;
		Obj("Instruction1", lPanel, ScreenPointAt(aCamera, 55.4f, 305.4f, 10));
		return lPanel;
	}

	// The world point at aDistance in front of aCamera (looking along +z) that it projects to screen point (aX, aY).
	public static Vector3 ScreenPointAt(Camera aCamera, float aX, float aY, float aDistance)
	{
		Vector3 lBase = aCamera.transform.position + new Vector3(0, 0, aDistance);
		Vector3 lAt = aCamera.WorldToScreenPoint(lBase);
		Vector3 lAtX = aCamera.WorldToScreenPoint(lBase + new Vector3(1, 0, 0));
		Vector3 lAtY = aCamera.WorldToScreenPoint(lBase + new Vector3(0, 1, 0));
		return lBase + new Vector3((aX - lAt.x) / (lAtX.x - lAt.x), (aY - lAt.y) / (lAtY.y - lAt.y), 0);
	}
}
