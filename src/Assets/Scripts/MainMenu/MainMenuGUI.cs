/*
 * Drives the main menu scene. Update runs a timed play sequence (camera moves, sounds, a falling
 * crate, then a level load), the first-time winter cutscene and the summer/winter restyling of the
 * scene. OnGUI draws the buttons from a 688×375 layout and starts those sequences. The two methods
 * talk through shared flags: OnGUI sets mStarted, mInstaWinterBox, mSummerFading and
 * mChangingSeason, while Update reads them and sets mWinterFading and mChangingSeason. mFadeValue
 * is a single fade alpha shared by the winter and summer fades. Start must run first: it resets
 * the game state, slices the loader sprite sheet and begins the intro camera move.
 */
using UnityEngine;

public class MainMenuGUI : MonoBehaviour
{
	public Camera mInstaWinterCamera;
	public GameObject mInstaWinterCoyotePos;
	public GameObject mMainMenuCoyotePos;
	public GameObject mInstaWinterObj;
	public GameObject mFXInstaWinter;
	public GameObject mCoyote;
	public GameObject mCrate;
	public GameObject mMainMenuObject;
	public Texture mFaderWinterTex;
	public Texture mFaderSummerTex;

	public Material mWinterSkybox;
	public Material mSummerSkybox;
	public Material mRock;
	public Material mCliff02;
	public Material mRockSnow;
	public Material mCliff02Snow;
	public GameObject mMainMenuSnow;

	public GameObject mGotoCamera;
	public GameObject mGotoCamera2;
	public GameObject mGotoCameraSuitcase;

	public Texture mLogo;
	public Texture mLogoWinter;
	public Texture mToolTip;
	public Texture mWinterDisable;
	
	public GUIStyle mButtonGotoWinter;
	public GUIStyle mButtonGotoSummer;
	public GUIStyle customButtonPlay;
	public GUIStyle customButtonInstruction;
	public GUIStyle customButtonOptions;
	public GUIStyle customLabelStyle10;
	public GUIStyle customButtonPlayWinter;
	public GUIStyle customButtonInstructionWinter;
	public GUIStyle customButtonOptionsWinter;

	public Texture mCornerBG;
	public Texture mButtonPlayDesable;
	public Texture mCircle;
	public Texture mPercent;
	public Texture2D mLoaderTex;
	/// <summary>
	/// Sixteen 32×32 spinner frames cut from mLoaderTex in Start; OnGUI shows one at a time while
	/// levels are still streaming.
	/// </summary>
	Texture2D[] mLoader;

	public GUIStyle customLabelStyle;
	
	public GameObject mBoxPrefab;
	GameObject mBoxInstance;

	bool mStarted;
	/// <summary>
	/// Seconds since the current play or first-winter sequence began; Update compares it against
	/// fixed cue times of 1.25, 1.5, 2.0, 3.5 and 5.5.
	/// </summary>
	float mTimer;

	float mFPSLoader;
	float mLoaderFrame;
	/// <summary>
	/// Seconds since Start; the menu buttons stay hidden until it reaches 2.5, while the intro
	/// camera move started in Start takes 3.0.
	/// </summary>
	float mTimeCameraMove;
	bool mSummerFading;
	bool mWinterFading;
	/// <summary>
	/// Alpha of the full-screen fader, kept within 0–1; both the winter fade (mWinterFading) and
	/// the summer fade (mSummerFading) drive it.
	/// </summary>
	float mFadeValue;
	/// <summary>
	/// When true, the next Update reapplies the logo, button styles, skybox, snow and rock
	/// materials for the current mode, then clears it.
	/// </summary>
	bool mChangingSeason;
	/// <summary>
	/// mBoxFalled and mCamBoxMoved make the crate drop and the second camera move happen once per
	/// sequence.
	/// </summary>
	bool mBoxFalled;
	bool mCamBoxMoved;

	Texture logo;
	GUIStyle instructionButtonStyle;
	GUIStyle optionsButtonStyle;
	GameObject mFXWinter;

	AudioSource mMusicSource;

	// Acme Suitcase Stuff //
	bool mGotoSuitcase;
	float mSuitcaseAngle;

	/// <summary>
	/// True when the sequence came from the first-time winter button rather than Play; the crate
	/// then shows the insta-winter prop, and at 3.5 s the cutscene starts instead of a level load.
	/// </summary>
	bool mInstaWinterBox;
	bool mCrateSoundPlayed;
	bool mLaptopSoundPlayed;
	bool pressedOptionsOrIstructions;
	/// <summary>
	/// Crate position captured in Start so each drop starts from the same place, even after the
	/// cutscene moves the crate out of view.
	/// </summary>
	Vector3 mBoxIniPos;

	void Start()
	{
		mBoxIniPos = mCrate.transform.position;

		if (StatsManager.GetMusicSetting())
		{
			gameObject.audio.Play();
		}

		mSuitcaseAngle = 0;
		mGotoSuitcase = false;
		mInstaWinterBox = false;

		pressedOptionsOrIstructions = false;

		GameManager.ResetInstance();
		StatsManager.ResetGame();
		mFadeValue = 0.0f;
		mSummerFading = false;
		mWinterFading = false;
		// Makes the first Update apply the scenery for whichever mode StatsManager reports.
		mChangingSeason = true;

		mBoxFalled = false;
		mCamBoxMoved = false;
		
		mStarted = false;
		mTimer = 0.0f;
		mLoaderFrame = 0.0f;
		mFPSLoader = 20.0f;
		mTimeCameraMove = 0.0f;

		mFXWinter = null;

		SetupMainMenu();

		mMusicSource = gameObject.camera.GetComponent<AudioSource>();

		// Slices a 4×4 grid of 32-pixel cells. Unity's GetPixels counts rows from the bottom, so
		// the row index is flipped. With i = 0, x = 3 and y = 0 give the top-left cell. With i =
		// 5, x = 2 and y = 1 give the second cell of the second row. Frames therefore run left to
		// right, top to bottom.
		mLoader = new Texture2D[16];
		int x = 0;
		int y = 0;
		for (int i = 0; i < 16; ++i)
		{
			x = Mathf.FloorToInt(i / 4.0f);
			switch (x)
			{
				case 0: x = 3; break;
				case 1: x = 2; break;
				case 2: x = 1; break;
				case 3: x = 0; break;
			}
			y = i % 4;
			mLoader[i] = new Texture2D(32, 32);
			mLoader[i].SetPixels(0, 0, 32, 32, mLoaderTex.GetPixels(y * 32, x * 32, 32, 32));
			mLoader[i].Apply();
		}

		// Starts the 3-second intro camera move to mGotoCamera; the buttons appear once
		// mTimeCameraMove reaches 2.5.
		CameraUtilsHolder.GetInstance().MoveToInOut(gameObject.camera, mGotoCamera.transform, Vector3.zero, 3.0f, false, false);
	}

	/// <summary>
	/// Returns to the menu view: this object's camera on, the cutscene camera off, the coyote at
	/// its menu spot in its idle loop and the cutscene object hidden. Update keys the cutscene
	/// state on mInstaWinterCamera.enabled, so disabling it here ends that state.
	/// </summary>
	public void SetupMainMenu()
	{
		camera.enabled = true;
		mInstaWinterCamera.enabled = false;

		mCoyote.transform.position = mMainMenuCoyotePos.transform.position;
		mCoyote.animation.Play("Coyote_IdleMenu");

		mInstaWinterObj.renderer.enabled = false;
	}

	/// <summary>
	/// Switches to the winter cutscene view and plays the coyote's cutscene animation at half
	/// speed. Update then uses that animation's time to spawn the effect, start the fade and end
	/// the cutscene.
	/// </summary>
	public void SetupInstaWinterScene()
	{
		camera.enabled = false;
		mInstaWinterCamera.enabled = true;

		mCoyote.transform.position = mInstaWinterCoyotePos.transform.position;
		mCoyote.animation["Coyote_InstantWinter"].speed = 0.5f;
		mCoyote.animation.Play("Coyote_InstantWinter");

		mInstaWinterObj.renderer.enabled = true;

		SoundFXManager.GetInstance().PlaySound("FrostWave");
	}

	// Update is called once per frame
	void Update()
	{
		// Music switch //
		if (mMusicSource != null)
		{
			// Read every frame so a change to the music setting takes effect while the menu is
			// open.
			if (StatsManager.GetMusicSetting())
			{
				mMusicSource.enabled = true;
			}
			else
			{
				mMusicSource.enabled = false;
				mMusicSource.Stop();
			}
		}

		if (mInstaWinterCamera.enabled)
		{
			// Ends the cutscene once the fader is fully opaque and the animation is past 1.1 s.
			// The menu view returns, winter mode is set and recorded as done, and the effect is
			// destroyed. OnGUI then sees the cutscene camera off and fades the alpha back down.
			if (mFadeValue >= 1.0f && mCoyote.animation["Coyote_InstantWinter"].time > 1.1f)
			{
				SetupMainMenu();

				RenderSettings.skybox = mWinterSkybox;

				StatsManager.SetGameMode(true);
				StatsManager.WinterCutsceneDone();
				mChangingSeason = true;

				Object.DestroyObject(mFXWinter);
				mInstaWinterBox = false;
			}
			else
			{	
				// A null mFXWinter means the effect has not been spawned yet. The effect is
				// parented to the cutscene object with a fixed local offset and rotation.
				if (mFXWinter == null && mCoyote.animation["Coyote_InstantWinter"].time > 0.1f)
				{
					mFXWinter = (GameObject)Instantiate(mFXInstaWinter, Vector3.zero, mInstaWinterObj.transform.rotation);
					mFXWinter.transform.parent = mInstaWinterObj.transform;
					mFXWinter.transform.localEulerAngles = new Vector3(0, -90.0f, 0);
					mFXWinter.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
				}

				if (mCoyote.animation["Coyote_InstantWinter"].time > 0.5f)
				{
					// While this is set and the cutscene camera is on, OnGUI raises mFadeValue at
					// 1 per second.
					mWinterFading = true;
				}
			}
		}

		mTimeCameraMove += Time.deltaTime;

		if (mStarted)
		{
			mTimer += Time.deltaTime;

			// Cue at 1.25 s: second camera move. mBoxFalled is cleared here so the 2.0 s drop runs
			// again in this sequence.
			if (mTimer >= 1.25f && !mCamBoxMoved)
			{
				mBoxFalled = false;
				mCamBoxMoved = true;
				CameraUtilsHolder.GetInstance().MoveToInOut(gameObject.camera, mGotoCamera2.transform, Vector3.zero, 1.0f, false, false);
			}

			if (mTimer >= 1.5f && !mLaptopSoundPlayed)
			{
				mLaptopSoundPlayed = true;

				SoundFXManager.GetInstance().PlaySound("Laptop");
			}

			// Cue at 2.0 s: the crate restarts from mBoxIniPos and falls. In winter mode it shows
			// the suitcase and hides the prop and the rocket. Otherwise the suitcase is hidden and
			// either the rocket (Play) or the insta-winter prop (first winter) is shown.
			if (mTimer >= 2.0f && !mBoxFalled)
			{
				mBoxFalled = true;

				mCrate.transform.position = mBoxIniPos;
				mCrate.animation.Play("Crate_Fall");
				
				if (StatsManager.IsWinterMode())
				{
					SoundFXManager.GetInstance().PlaySound("WoodenCrate");

					mCrate.transform.Find("Crate_Bottom").Find("Prop_InstaWinter").Find("Prop_InstaWinter02").gameObject.renderer.enabled = false;
					mCrate.transform.Find("Crate_Bottom").Find("Prop_InstaWinter").gameObject.renderer.enabled = false;
					mCrate.transform.Find("Crate_Bottom").Find("Rocket").Find("Rocket_MainBone").gameObject.renderer.enabled = false;

					GameObject lFake = mCrate.transform.Find("Crate_Bottom").Find("SuitCaseAcme").gameObject;

					lFake.active = true;
					for (int i = 0; i < lFake.transform.childCount; ++i)
					{
						lFake.transform.GetChild(i).gameObject.active = true;
					}
				}
				else
				{
					SoundFXManager.GetInstance().PlaySound("WoodenCrate");

					GameObject lFake = mCrate.transform.Find("Crate_Bottom").Find("SuitCaseAcme").gameObject;

					lFake.active = false;
					for (int i = 0; i < lFake.transform.childCount; ++i)
					{
						lFake.transform.GetChild(i).gameObject.active = false;
					}

					if (!mInstaWinterBox)
					{
						mCrate.transform.Find("Crate_Bottom").Find("Prop_InstaWinter").Find("Prop_InstaWinter02").gameObject.renderer.enabled = false;
						mCrate.transform.Find("Crate_Bottom").Find("Prop_InstaWinter").gameObject.renderer.enabled = false;
						mCrate.transform.Find("Crate_Bottom").Find("Rocket").Find("Rocket_MainBone").gameObject.renderer.enabled = true;
					}
					else
					{
						mCrate.transform.Find("Crate_Bottom").Find("Prop_InstaWinter").Find("Prop_InstaWinter02").gameObject.renderer.enabled = true;
						mCrate.transform.Find("Crate_Bottom").Find("Prop_InstaWinter").gameObject.renderer.enabled = true;
						mCrate.transform.Find("Crate_Bottom").Find("Rocket").Find("Rocket_MainBone").gameObject.renderer.enabled = false;
					}
				}
			}

			// From 3.5 s this block runs every frame until the scene changes or mStarted is
			// cleared.
			if (mTimer >= 3.5f)
			{
				if (mInstaWinterBox)
				{
					// The camera jumps straight to the intro view and the crate moves far out of
					// sight, so the menu looks as before when the cutscene ends.
					camera.transform.position = mGotoCamera.transform.position;
					camera.transform.rotation = mGotoCamera.transform.rotation;

					mCrate.transform.position = new Vector3(0.0f, 1000.0f, 0.0f);

					mStarted = false;

					SetupInstaWinterScene();
				}
				else if (StatsManager.IsWinterMode())
				{
					StatsManager.PaintSequenceDone();

					GameObject lBox = mCrate.transform.Find("Crate_Bottom").Find("SuitCaseAcme").Find("SuitCaseAcmeB").gameObject;

					// Rotate Suitcase Acme //
					mSuitcaseAngle += 290.0f * Time.deltaTime;

					if (!mCrateSoundPlayed)
					{
						mCrateSoundPlayed = true;
						SoundFXManager.GetInstance().PlaySound("Suitcase");
					}

					if (!mGotoSuitcase)
					{
						CameraUtilsHolder.GetInstance().MoveToInOut(camera, mGotoCameraSuitcase.transform, Vector3.zero, 1.0f, false, false);

						mGotoSuitcase = true;
					}

					// The lid turns at 290 degrees per second until mSuitcaseAngle reaches 125,
					// which takes about 0.43 s. The level loads once the angle has reached 125 and
					// mTimer has reached 5.5.
					if (mSuitcaseAngle >= 125.0f && mTimer >= 5.5f)
					{
						// The first winter run goes to Instructions with the winter instruction
						// flags set; later runs go straight to GameWinter.
						if (!StatsManager.IsInstructionWinterShown())
						{
							StatsManager.SetIsInstructionWinter(true);
							StatsManager.SetIsInstructionWinterShown(true);
							StatsManager.mNeedToGoToUpgrade = false;
							CameraUtilsHolder.GetInstance().FadeOutLoadLevel("Instructions");
						}
						else
						{
							StatsManager.mNeedToGoToUpgrade = false;
							CameraUtilsHolder.GetInstance().FadeOutLoadLevel("GameWinter");
						}
					}
					else if (mSuitcaseAngle < 125.0f)
					{
						lBox.transform.Rotate(new Vector3(1.0f, 0.0f, 0.0f), -290.0f * Time.deltaTime);
					}
				}
				else
				{
					// Summer route: Instructions until both the instructions and the paint
					// sequence are done, then Game.
					if (!StatsManager.IsInstructionShown() || !StatsManager.IsPaintSequenceDone())
					{
						CameraUtilsHolder.GetInstance().FadeOutLoadLevel("Instructions");
					}
					else
					{
						// A missing Money key reads as -1, so only a stored positive amount sends
						// the player to the upgrade step.
						if (PlayerPrefs.GetInt("Money", -1) > 0)
						{
							StatsManager.mNeedToGoToUpgrade = true;
						}
						CameraUtilsHolder.GetInstance().FadeOutLoadLevel("Game");
					}
				}
			}
		}

		if (mChangingSeason)
		{
			if (StatsManager.IsWinterMode())
			{
				logo = mLogoWinter;
				instructionButtonStyle = customButtonInstructionWinter;
				optionsButtonStyle = customButtonOptionsWinter;
			}
			else
			{
				logo = mLogo;
				instructionButtonStyle = customButtonInstruction;
				optionsButtonStyle = customButtonOptions;
			}

			if (StatsManager.IsWinterMode())
			{
				RenderSettings.skybox = mWinterSkybox;
				mMainMenuSnow.renderer.enabled = true;
				mMainMenuObject.transform.Find("MainMenu_Mesh01").gameObject.renderer.materials = new Material[] { mRockSnow, mCliff02Snow };
				mMainMenuObject.transform.Find("MainMenu_Mesh02").gameObject.renderer.materials = new Material[] { mRockSnow };
				mMainMenuObject.transform.Find("MainMenu_Rock05").gameObject.renderer.materials = new Material[] { mCliff02Snow };
			}
			else
			{
				RenderSettings.skybox = mSummerSkybox;
				mMainMenuSnow.renderer.enabled = false;
				mMainMenuObject.transform.Find("MainMenu_Mesh01").gameObject.renderer.materials = new Material[] { mRock, mCliff02 };
				mMainMenuObject.transform.Find("MainMenu_Mesh02").gameObject.renderer.materials = new Material[] { mRock };
				mMainMenuObject.transform.Find("MainMenu_Rock05").gameObject.renderer.materials = new Material[] { mCliff02 };
			}

			mChangingSeason = false;
		}
	}

	/// <summary>
	/// Draws the menu and handles its buttons in 688×375 layout units. It can run several times per
	/// frame, once per GUI event, and it also advances the fade and spinner values.
	/// </summary>
	void OnGUI()
	{
		int X = 688;
		int Y = 375;

		//	no me imprima la interfaz una vez que presione algun botón del main menu para que no se sobreponga a las demas
		if (mStarted || pressedOptionsOrIstructions)
		{
			return;
		}

		// Scales every rect from the 688×375 layout to the real screen; on a 1376×750 screen, for
		// example, each unit becomes 2 pixels.
		Vector3 scale = new Vector3((float)Screen.width / X, (float)Screen.height / Y, 1.0f);
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		// Winter fade: the alpha rises at 1 per second during the cutscene, then falls at 2 per
		// second afterwards, and mWinterFading clears at 0. The fader texture is drawn with that
		// alpha over the whole layout.
		if (mWinterFading)
		{
			if (mInstaWinterCamera.enabled)
			{
				mFadeValue += 1.0f * Time.deltaTime;
				if (mFadeValue > 1.0f)
				{
					mFadeValue = 1.0f;
				}
			}
			else
			{
				mFadeValue -= 2.0f * Time.deltaTime;
				if (mFadeValue <= 0.0f)
				{
					mFadeValue = 0.0f;
					mWinterFading = false;
				}
			}

			Color lColor = new Color(1.0f, 1.0f, 1.0f, mFadeValue);
			GUI.color = lColor;

			Rect lPosition = new Rect(0, 0, 688, 375);
			GUI.DrawTexture(lPosition, mFaderWinterTex);
		}

		// The colour is reset so later widgets are not drawn translucent.
		Color lNormalColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		GUI.color = lNormalColor;

		// During the cutscene only the fader is drawn.
		if (mInstaWinterCamera.enabled)
		{
			return;
		}

		if (mTimeCameraMove >= 2.5f)
		{
			// button to winter
			if (!StatsManager.IsWinterUnlocked())
			{
				Rect lPosition = new Rect(0, 268, 111, 107);
				GUI.DrawTexture(lPosition, mCornerBG);
				lPosition = new Rect(16, 324, 40, 43);
				GUI.DrawTexture(lPosition, mWinterDisable);

				// Input.mousePosition counts y from the bottom, so y is flipped and both axes
				// become fractions of the screen to compare with layout units. The pointer must be
				// left of 80/688 of the width and below 295/375 of the height for the tooltip to
				// show.
				if (Input.mousePosition.x > 0 && Input.mousePosition.x / Screen.width < 80 / 688.0f)
				{
					if ((Screen.height - Input.mousePosition.y) / Screen.height > 295 / 375.0f && (Screen.height - Input.mousePosition.y) / Screen.height < 240 / 240.0f)
					{
						lPosition = new Rect(210, 328, 468, 44);
						GUI.DrawTexture(lPosition, mToolTip);
						Rect rect_textGW = new Rect(255, 335, 315, 30);
						GUI.Label(rect_textGW, "You need to complete the desert chase and unlock all winter accessories to access this bonus level.", customLabelStyle10);

					}
				}
			}				

		
			Rect rect = new Rect(31, 22, 274, 130);
			GUI.DrawTexture(rect, logo);

			Rect rect_instructions = new Rect(65, 230, 207, 58);
			// Instructions and Options set pressedOptionsOrIstructions, which stops OnGUI drawing
			// while the fade-out to the next level runs.
			if (GUI.Button(rect_instructions, "", instructionButtonStyle))
			{
				pressedOptionsOrIstructions = true;

				SoundFXManager.GetInstance().PlayButtonSound();

				StatsManager.SetIsInstructionFromMainMenu(true);

				if (StatsManager.IsWinterMode())
				{
					StatsManager.SetIsInstructionWinterShown(true);
				}

				CameraUtilsHolder.GetInstance().FadeOutLoadLevel("Instructions");
			}

			Rect rect_options = new Rect(111, 288, 112, 50);
			if (GUI.Button(rect_options, "", optionsButtonStyle))
			{
				pressedOptionsOrIstructions = true;

				SoundFXManager.GetInstance().PlayButtonSound();
				CameraUtilsHolder.GetInstance().FadeOutLoadLevel("Options");
			}

			{
				int i = 0;
				int j = 0;

				// Streaming readiness in percent. Winter needs only GameWinter (j); summer weights
				// Game at 50, EndRaceResult at 25 and UpgradeMenu at 25 (i). Each term is
				// truncated separately: with Game done and the other two at half, i is 50 + 12 +
				// 12 = 74.
				j = (int)(Application.GetStreamProgressForLevel("GameWinter") * 100.0f);
				i += (int)(Application.GetStreamProgressForLevel("Game") * 50.0f);
				i += (int)(Application.GetStreamProgressForLevel("EndRaceResult") * 25.0f);
				i += (int)(Application.GetStreamProgressForLevel("UpgradeMenu") * 25.0f);

				// Play (button or Space) is offered only when the current mode's levels are fully
				// streamed. It resets the stats and the sequence flags, then starts the timed
				// sequence in Update.
				if (i >= 100 && !StatsManager.IsWinterMode())
				{
					Rect lButtonRect = new Rect(102, 161, 137, 68);
					if (GUI.Button(lButtonRect, "", customButtonPlay) || Input.GetKeyDown(KeyCode.Space))
					{
						if (!mStarted)
						{
							SoundFXManager.GetInstance().PlayButtonSound();

							StatsManager.ResetGame();

							StatsManager.SetIsInstructionFromMainMenu(false);

							mStarted = true;
							mInstaWinterBox = false;

							mCamBoxMoved = false;
							mLaptopSoundPlayed = false;

							mTimer = 0.0f;

							mCoyote.animation.Play("Coyote_AcceptMenu");
						}
					}
				}
				else if (j >= 100 && StatsManager.IsWinterMode())
				{
					Rect lButtonRect = new Rect(102, 161, 137, 68);
					if (GUI.Button(lButtonRect, "", customButtonPlayWinter) || Input.GetKeyDown(KeyCode.Space))
					{
						if (!mStarted)
						{
							SoundFXManager.GetInstance().PlayButtonSound();

							StatsManager.ResetGame();

							StatsManager.SetIsInstructionFromMainMenu(false);

							mStarted = true;
							mInstaWinterBox = false;

							mCamBoxMoved = false;
							mLaptopSoundPlayed = false;

							mTimer = 0.0f;

							mCoyote.animation.Play("Coyote_AcceptMenu");
						}
					}
				}
				else
				{
					// The spinner advances at mFPSLoader (20) frames per second and wraps by 15,
					// so the index stays within 0–15.
					mLoaderFrame += mFPSLoader * Time.deltaTime;

					if (mLoaderFrame > 15.0f)
					{
						mLoaderFrame -= 15.0f;
					}

					Rect rect_b = new Rect(102, 161, 137, 68);
					GUI.DrawTexture(rect_b, mButtonPlayDesable);
					rect_b = new Rect(150, 190, 42, 42);
					GUI.DrawTexture(rect_b, mCircle);
					rect_b = new Rect(153, 192, 32, 32);
					GUI.DrawTexture(rect_b, mLoader[Mathf.FloorToInt(mLoaderFrame)]);

					// The first call only measures the digits. Adding 16 for the percent glyph
					// centres the number and the % sign on x = 170. For example, digits 20 wide
					// give a scale_width of 36, so the digits start at x 152 and the % sits at 152
					// + 20 + 2 = 174.
					float scale_width = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(150.0f, 198.0f), "" + (StatsManager.IsWinterMode() ? j : i), false) + 16.0f;

					NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(170.0f - scale_width / 2.0f, 225.0f),"" + (StatsManager.IsWinterMode() ? j : i), true);
					rect_b = new Rect(170.0f - scale_width / 2.0f + (scale_width - 16.0f) + 2.0f, 225.0f, 16, 16);
					GUI.DrawTexture(rect_b, mPercent);
				}

				// Summer fade: while still in winter mode the alpha rises at 2 per second, and at
				// full it switches to summer mode. Later calls then fade it out at 0.5 per second
				// and clear mSummerFading at 0.
				if (mSummerFading)
				{
					if (StatsManager.IsWinterMode())
					{
						mFadeValue += 2.0f * Time.deltaTime;
						if (mFadeValue > 1.0f)
						{
							mFadeValue = 1.0f;
							RenderSettings.skybox = mSummerSkybox;
							StatsManager.SetGameMode(false);
							mChangingSeason = true;
						}
					}
					else
					{
						mFadeValue -= 0.5f * Time.deltaTime;
						if (mFadeValue <= 0.0f)
						{
							mFadeValue = 0.0f;
							mSummerFading = false;
						}
					}

					Color lColor = new Color(1.0f, 1.0f, 1.0f, mFadeValue);
					GUI.color = lColor;

					Rect lPosition = new Rect(0, 0, 688, 375);
					GUI.DrawTexture(lPosition, mFaderSummerTex);
				}
				else
				{
					Color lNormalColor2 = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					GUI.color = lNormalColor2;

					// The season button shows only once winter is unlocked and no summer fade is
					// running.
					if (StatsManager.IsWinterUnlocked())
					{
						Rect lPosition = new Rect(0, 268, 111, 107);
						GUI.DrawTexture(lPosition, mCornerBG);

						// button to winter
						if (StatsManager.IsWinterMode())
						{
							lPosition = new Rect(16, 324, 40, 43);
							if (GUI.Button(lPosition, "", mButtonGotoSummer))
							{
								SoundFXManager.GetInstance().PlaySound("HeatWave");
								mSummerFading = true;
							}
						}
						else
						{					
							lPosition = new Rect(16, 324, 40, 45);
							if (GUI.Button(lPosition, "", mButtonGotoWinter))
							{
								// The first visit to winter runs the crate sequence with
								// mInstaWinterBox set, which ends in the cutscene; later visits
								// switch mode at once.
								if (StatsManager.IsFirstTimeWinter())
								{
									mInstaWinterBox = true;
									mStarted = true;
									mTimer = 0.0f;
									mCamBoxMoved = false;
									mCoyote.animation.Play("Coyote_AcceptMenu");
								}
								else
								{
									RenderSettings.skybox = mWinterSkybox;
									StatsManager.SetGameMode(true);
									mChangingSeason = true;
								}
							}
						}				
					}
				}
			}
		}
	}
}
