/*
 * Runs the upgrade store screen shown between runs: draws eight upgrade bars, the money counter, a
 * legend, and quit and first-visit popups with immediate-mode GUI in a fixed 688×375 design space.
 * Start loads progress from StatsManager, snapshots every upgrade level as the floor for this
 * visit, and binds StatsManager's level-up/down methods to delegates. Each OnGUI pass draws every
 * bar; dragging a bar's slider a whole step past the current level calls the bound delegate, so
 * StatsManager holds the live levels and this class only reads them back. Update spins the rocket
 * model and, while a device bar is hovered, that device's part. A level change flags the rocket so
 * its visible parts are refreshed once by SetupAccordingToUpgrade.
 */
using UnityEngine;

public class UpgradeScreenGUI : MonoBehaviour
{
	/// <summary>
	/// Set by UpgradeBarSetup while the pointer is over one of its bars; OnGUI clears it before
	/// drawing the bars, and Update reads whatever the last GUI pass left.
	/// </summary>
	private bool mIsOnOneDevice;

	/// <summary>
	/// Device parts of the upgrade scene, found by child name in Start; Update spins the one
	/// matching the hovered bar and zeroes the rest.
	/// </summary>
	private GameObject mSpringObj;

	private GameObject mScissorsObj;

	private GameObject mRemoteObj;

	private GameObject mRocketObj;

	/// <summary>
	/// Parent of the four device parts; their child names must exist under it or Start fails when
	/// it dereferences the lookup.
	/// </summary>
	public GameObject mSceneUpgrade;

	/// <summary>
	/// Rocket model turned in Update; its descendants are shown or hidden by level in
	/// SetupAccordingToUpgrade.
	/// </summary>
	public GameObject mRocket;

	public GUIStyle customButtonStyle;

	public GUIStyle customButtonExit;

	public GUIStyle customLabelStyle;

	public GUIStyle customLabelStyle12;

	public GUIStyle customLabelStyle10;

	public GUIStyle customLabelStyle10Middle;

	public GUIStyle customLabelLegendStyle;

	public GUIStyle customLabelMoneyStyle;

	/// <summary>
	/// Its hover and active backgrounds are replaced by the normal one during the first visit and
	/// restored from the cached copies when the intro is dismissed.
	/// </summary>
	public GUIStyle mSliderThumbStyle;

	public GUIStyle mSliderStyle;

	/// <summary>
	/// Slider track for the three-step clothing bar; the ten-level bars use mSliderStyle.
	/// </summary>
	public GUIStyle mSliderStyle02;

	public Texture mTextureBack;

	/// <summary>
	/// The background, acquired, can-buy and purchased textures double as the four legend swatches
	/// drawn in OnGUI.
	/// </summary>
	public Texture mAlreadyAcquired;

	public Texture mCanBuy;

	public Texture mUpgradeDone;

	public Texture mBGColorPanel;

	public Texture mTitleAcceleration;

	public Texture mTitleArmor;

	public Texture mTitleDescription;

	public Texture mTitleCost;

	public Texture mTitleAcmeStore;

	public Texture mTitleFuel;

	public Texture mTitleLegend;

	public Texture mTitleRemote;

	public Texture mTitleRocket;

	public Texture mTitleScissors;

	public Texture mTitleSpring;

	public Texture mTitleUpgradeText;

	public Texture mTitleWinterAccessories;

	public Texture mMoneySign;

	public Texture mPlusSign;

	public Texture mIconCircle;

	public Texture mIconSPRING;

	public Texture mIconRocket;

	public Texture mIconScissors;

	public Texture mIconRemote;

	public Texture mIconSuit;

	public Texture mIconGlasses;

	public Texture mIconSkate;

	public Texture mIconFuel;

	public Texture mIconAcc;

	public Texture mIconArmor;

	public Texture mIconSnow;

	public Texture mBackBTNCorner;

	public Texture mPopUpBG;

	public Texture mPopUpLeft;

	public Texture mPopUpMiddle;

	public Texture mPopUpRight;

	public Texture mPopUpTitle;

	public GUIStyle customButtonOk;

	public Texture mPopUpTitleWarning;

	public GUIStyle customButtonYes;

	public GUIStyle customButtonNo;

	/// <summary>
	/// Original hover/active backgrounds saved in Start, so they can be put back after the
	/// first-visit popup blanks them.
	/// </summary>
	private Texture2D mStyleOverThumb;

	private Texture2D mStyleActiveThumb;

	private Texture2D mStyleOverButton;

	private Texture2D mStyleActiveButton;

	private Texture2D mStyleOverQuit;

	private Texture2D mStyleActiveQuit;

	/// <summary>
	/// One description per bar ID 0–7, shown for mCurrentID; only an English set is filled.
	/// </summary>
	private string[] mDescription;

	/// <summary>
	/// ID of the last hovered bar (0 fuel, 1 acceleration, 2 armor, 3–6 devices, 7 clothing). It
	/// stays after the pointer leaves and picks the description, the cost and, in Update, the
	/// spinning device.
	/// </summary>
	private int mCurrentID;

	/// <summary>
	/// When true, the next OnGUI pass re-runs SetupAccordingToUpgrade on the rocket and clears it,
	/// so the recursive walk runs only after a level change.
	/// </summary>
	private bool mUpdateRocket;

	/// <summary>
	/// Rocket yaw in degrees, kept in [0, 360).
	/// </summary>
	private float mRotation;

	/// <summary>
	/// Slider value per bar ID, in level units; it is clamped each pass between the level at entry
	/// and the current level plus the affordable levels.
	/// </summary>
	private float[] mPosSlider;

	private float[] mOldPosSlider;

	/// <summary>
	/// Levels when the screen opened; the bars never let the slider go below these, so only levels
	/// bought during this visit can be sold back.
	/// </summary>
	private int mOldLevelFuelConsumption;

	private int mOldLevelAcceleration;

	private int mOldLevelArmor;

	private int mOldLevelRocket;

	private int mOldLevelRemote;

	private int mOldLevelSpring;

	private int mOldLevelScissors;

	private int mOldLevelClothing;

	/// <summary>
	/// Money earned in the last run, shown as a rising "+amount" once the counter finishes.
	/// </summary>
	private int mMoneyLastAttempt;

	/// <summary>
	/// Part of the last run's money not yet shown; the counter displays total minus this, so it
	/// starts at the pre-run total and counts up as this drains to zero.
	/// </summary>
	private int mMoneyRamp;

	/// <summary>
	/// Starts at 2 as the drain time in seconds; once the drain ends it is reset to 0 and reused as
	/// the elapsed time of the floating "+amount", shown while below 1.5.
	/// </summary>
	private float mTimeToShowMoneyWon;

	private float mMovementSpeed;

	/// <summary>
	/// Y of the floating "+amount"; set to 70 when the drain ends and lowered by mMovementSpeed per
	/// second, so it rises 15 units over 1.5 s.
	/// </summary>
	private float mCurrentY;

	/// <summary>
	/// Seconds since the last Space action; Space is honoured only after 0.5 s so one press cannot
	/// both close the intro and start the game.
	/// </summary>
	private float mTimeSpaceBar;

	private bool mPopupQuit;

	/// <summary>
	/// Set once Yes is pressed so further clicks during the fade-out start no second load.
	/// </summary>
	private bool mQuitting;

	/// <summary>
	/// Makes the looping cash sound start only once per drain.
	/// </summary>
	private bool mCashSoundPlaying;

	/// <summary>
	/// Parameterless callbacks that change one upgrade's level in StatsManager; the bar code calls
	/// them without knowing which upgrade it draws.
	/// </summary>
	public delegate void LevelUp();

	public delegate void LevelDown();

	/// <summary>
	/// One up/down pair per upgrade, bound in Start and passed to the bar method in OnGUI.
	/// </summary>
	private LevelUp mLevelUpFuncFuel;

	private LevelDown mLevelDownFuncFuel;

	private LevelUp mLevelUpFuncAcc;

	private LevelDown mLevelDownFuncAcc;

	private LevelUp mLevelUpFuncArmor;

	private LevelDown mLevelDownFuncArmor;

	private LevelUp mLevelUpFuncRocket;

	private LevelDown mLevelDownFuncRocket;

	private LevelUp mLevelUpFuncRemote;

	private LevelDown mLevelDownFuncRemote;

	private LevelUp mLevelUpFuncScissors;

	private LevelDown mLevelDownFuncScissors;

	private LevelUp mLevelUpFuncSpring;

	private LevelDown mLevelDownFuncSpring;

	private LevelUp mLevelUpFuncClothing;

	private LevelDown mLevelDownFuncClothing;

	private void Start()
	{
		// Progress must be loaded before the money and levels below are read.
		StatsManager.RecoverProgression();
		// Transform.Find returns null for a missing name, so each of these lines throws if the
		// scene lacks that child.
		mSpringObj = mSceneUpgrade.transform.Find("RocketScene_Ressort").gameObject;
		mScissorsObj = mSceneUpgrade.transform.Find("RocketScene_Scisors").gameObject;
		mRemoteObj = mSceneUpgrade.transform.Find("RocketScene_Detonator").gameObject;
		mRocketObj = mSceneUpgrade.transform.Find("RocketScene_Missile").gameObject;
		mIsOnOneDevice = false;
		mPopupQuit = false;
		mQuitting = false;
		mTimeSpaceBar = 0f;
		mMoneyLastAttempt = StatsManager.GetAttemptMoney();
		// The whole last-run amount starts as not yet shown, so the counter begins at the old
		// total.
		mMoneyRamp = mMoneyLastAttempt;
		mTimeToShowMoneyWon = 2f;
		mMovementSpeed = 10f;
		StatsManager.CompileData();
		// Forces one rocket refresh on the first GUI pass so parts match the loaded levels.
		mUpdateRocket = true;
		mRotation = 0f;
		mPosSlider = new float[8];
		mOldPosSlider = new float[8];
		for (int i = 0; i < 8; i++)
		{
			mPosSlider[i] = 0f;
			mOldPosSlider[i] = 0f;
		}
		// Floors for the sliders this visit; taken after progress is loaded.
		mOldLevelFuelConsumption = StatsManager.GetFuelConsumptionLevel();
		mOldLevelAcceleration = StatsManager.GetAccelerationLevel();
		mOldLevelArmor = StatsManager.GetArmorLevel();
		mOldLevelRocket = StatsManager.GetRocketLevel();
		mOldLevelRemote = StatsManager.GetRemoteLevel();
		mOldLevelScissors = StatsManager.GetScissorsLevel();
		mOldLevelClothing = StatsManager.GetClothingLevel();
		mOldLevelSpring = StatsManager.GetSpringLevel();
		// Method-group conversions to the delegate types; each must stay paired with the right bar
		// ID in OnGUI.
		mLevelUpFuncFuel = StatsManager.FuelConsumptionLevelUp;
		mLevelDownFuncFuel = StatsManager.FuelConsumptionLevelDown;
		mLevelUpFuncAcc = StatsManager.AccelerationLevelUp;
		mLevelDownFuncAcc = StatsManager.AccelerationLevelDown;
		mLevelUpFuncArmor = StatsManager.ArmorLevelUp;
		mLevelDownFuncArmor = StatsManager.ArmorLevelDown;
		mLevelUpFuncRocket = StatsManager.ROCKETLevelUp;
		mLevelDownFuncRocket = StatsManager.ROCKETLevelDown;
		mLevelUpFuncRemote = StatsManager.REMOTELevelUp;
		mLevelDownFuncRemote = StatsManager.REMOTELevelDown;
		mLevelUpFuncScissors = StatsManager.SCISSORSLevelUp;
		mLevelDownFuncScissors = StatsManager.SCISSORSLevelDown;
		mLevelUpFuncSpring = StatsManager.SPRINGLevelUp;
		mLevelDownFuncSpring = StatsManager.SPRINGLevelDown;
		mLevelUpFuncClothing = StatsManager.ClothingLevelUp;
		mLevelDownFuncClothing = StatsManager.ClothingLevelDown;
		mDescription = new string[8];
		// Every language falls to the English texts.
		switch (StatsManager.GetBuildLanguage())
		{
		case StatsManager.BuildLanguage.ENGLISH:
		default:
			mDescription[0] = "Reduce the fuel consumption. Wile E. Coyote can ride for a longer time.";
			mDescription[1] = "Reduce the time it takes to reach maximum speed.";
			mDescription[2] = "Reduce the amount of fuel lost when Wile E. Coyote hit an obstacle or a roadblock.";
			mDescription[3] = "Self-Propelling Recoil In Nullifying Gravity: Reduce the cost of fuel when using the S.P.R.I.N.G. device and expand the yellow bar when jumping over the train.";
			mDescription[4] = "Rock Obliterator Chemical Kerosene Elaborated Thrower: Reduce the cost of fuel when using the R.O.C.K.E.T. device and expand the yellow bar when blowing up the boulder.";
			mDescription[5] = "Super Cutting Incisive Special Saws of Rubber Substance: Reduce the cost of fuel when using the S.C.I.S.S.O.R.S. device and expand the yellow bar when cutting the rubber band.";
			mDescription[6] = "Round Electronic Machine Of Transmitting Entropy: Reduce the cost of fuel when using the R.E.M.O.T.E. device and expand the yellow bar when disabling the metal panel.";
			mDescription[7] = "The first winter item will double your points when picking up a bag of ACME credits. The second one will double your points for passing a roadblock and the last one will unlock the winter chase once you finish the desert chase.";
			break;
		}
		mCurrentID = 0;
		// Cached before the first-visit block below may overwrite them.
		mStyleOverThumb = mSliderThumbStyle.hover.background;
		mStyleActiveThumb = mSliderThumbStyle.active.background;
		mStyleOverButton = customButtonStyle.hover.background;
		mStyleActiveButton = customButtonStyle.active.background;
		mStyleOverQuit = customButtonExit.hover.background;
		mStyleActiveQuit = customButtonExit.active.background;
		// With hover and active equal to normal, the sliders and buttons show no feedback while
		// the intro popup covers the screen.
		if (StatsManager.IsFirstTimeInUpgradeScreen())
		{
			mSliderThumbStyle.hover.background = mSliderThumbStyle.normal.background;
			mSliderThumbStyle.active.background = mSliderThumbStyle.normal.background;
			customButtonStyle.hover.background = customButtonStyle.normal.background;
			customButtonStyle.active.background = customButtonStyle.normal.background;
			customButtonExit.hover.background = customButtonExit.normal.background;
			customButtonExit.active.background = customButtonExit.normal.background;
		}
	}

	/// <summary>
	/// Walks the hierarchy depth-first, children before the object itself, and shows a renderer
	/// only when the current level reaches the level encoded in the object's name.
	/// </summary>
	private void SetupAccordingToUpgrade(GameObject aObj)
	{
		for (int i = 0; i < aObj.transform.childCount; i++)
		{
			SetupAccordingToUpgrade(aObj.transform.GetChild(i).gameObject);
		}
		// Only the first five characters ("Armor") are compared; the two digits after the
		// 12-character prefix are the required level, e.g. "ArmorUpgrade03" gives 3 and shows at
		// armor level 3 or higher.
		if (string.Compare(aObj.name, 0, "ArmorUpgrade", 0, 5) == 0)
		{
			int requiredLevel = System.Convert.ToInt32(aObj.name.Substring(12, 2), 10);
			if (StatsManager.GetArmorLevel() < requiredLevel)
			{
				aObj.renderer.enabled = false;
			}
			else
			{
				aObj.renderer.enabled = true;
			}
		}
		// Prefix "Fuel" (four characters); digits sit at index 11, e.g. "FuelUpgrade05" needs fuel
		// level 5.
		if (string.Compare(aObj.name, 0, "FuelUpgrade", 0, 4) == 0)
		{
			int requiredLevel = System.Convert.ToInt32(aObj.name.Substring(11, 2), 10);
			if (StatsManager.GetFuelConsumptionLevel() < requiredLevel)
			{
				aObj.renderer.enabled = false;
			}
			else
			{
				aObj.renderer.enabled = true;
			}
		}
		// Prefix "Speed"; digits at index 12 checked against the acceleration level, e.g.
		// "SpeedUpgrade07" needs 7.
		if (string.Compare(aObj.name, 0, "SpeedUpgrade", 0, 5) == 0)
		{
			int requiredLevel = System.Convert.ToInt32(aObj.name.Substring(12, 2), 10);
			if (StatsManager.GetAccelerationLevel() < requiredLevel)
			{
				aObj.renderer.enabled = false;
			}
			else
			{
				aObj.renderer.enabled = true;
			}
		}
	}

	/// <summary>
	/// Draws the three-step clothing bar in equal 54-pixel segments and turns slider moves into
	/// level changes. Unlike UpgradeBarSetup it does not set mIsOnOneDevice or mUpdateRocket and
	/// plays no sound.
	/// </summary>
	private void UpgradeBarSetupSpecial(Vector2 aPos, int aOldLevel, int aLevel, int aLevelCanBuy, LevelUp aLvlUpFunc, LevelDown aLvlDownFunc, int aID)
	{
		int acquiredWidth = 0;
		// Example: old 1, level 2, one more affordable gives acquired 54, purchased 54 and a
		// 54-wide can-buy strip starting at x+14+108.
		int canBuyWidth = aLevelCanBuy * 54;
		int purchasedWidth = (aLevel - aOldLevel) * 54;
		float minSliderPos = aOldLevel;
		float maxSliderPos = aLevel + aLevelCanBuy;
		// Entry levels outside 0–3 leave the acquired strip at width 0.
		switch (aOldLevel)
		{
		case 0:
			acquiredWidth = 0;
			break;
		case 1:
			acquiredWidth = 54;
			break;
		case 2:
			acquiredWidth = 108;
			break;
		case 3:
			acquiredWidth = 162;
			break;
		}
		// Can-buy starts after both acquired and purchased, so the three strips sit side by side
		// on the background.
		GUI.DrawTexture(new Rect(aPos.x + 10f, aPos.y + 10f, 180f, 30f), mTextureBack);
		GUI.DrawTexture(new Rect(aPos.x + 14f, aPos.y + 11f, acquiredWidth, 16f), mAlreadyAcquired);
		GUI.DrawTexture(new Rect(aPos.x + 14f + acquiredWidth + purchasedWidth, aPos.y + 11f, canBuyWidth, 16f), mCanBuy);
		GUI.DrawTexture(new Rect(aPos.x + 14f + acquiredWidth, aPos.y + 11f, purchasedWidth, 16f), mUpgradeDone);
		float previousSliderPos = mPosSlider[aID];
		// Slider range 0–3 matches the three segments.
		mPosSlider[aID] = GUI.HorizontalSlider(new Rect(aPos.x, aPos.y, 192f, 40f), mPosSlider[aID], 0f, 3f, mSliderStyle02, mSliderThumbStyle);
		// On release the thumb snaps to a whole level.
		if (Input.GetMouseButtonUp(0))
		{
			mPosSlider[aID] = Mathf.RoundToInt(mPosSlider[aID]);
		}
		// During the first visit any drag is undone, so levels cannot change under the intro
		// popup.
		if (StatsManager.IsFirstTimeInUpgradeScreen())
		{
			mPosSlider[aID] = previousSliderPos;
		}
		else if (Input.mousePosition.x / Screen.width > aPos.x / 688f && Input.mousePosition.x / Screen.width < (aPos.x + 192f) / 688f && ((Screen.height - Input.mousePosition.y) / Screen.height > aPos.y / 375f) && ((Screen.height - Input.mousePosition.y) / Screen.height < (aPos.y + 40f) / 375f))
		{
			// The test above maps the 192×40 bar rect from design units to screen fractions,
			// flipping Y because Input.mousePosition counts from the bottom; e.g. a bar at x 490
			// spans about 0.712–0.991 of the screen width.
			mCurrentID = aID;
		}
		// Clamp to [entry level, current level + affordable], so levels owned at entry cannot be
		// sold and unaffordable ones cannot be reached.
		if (mPosSlider[aID] <= minSliderPos)
		{
			mPosSlider[aID] = minSliderPos;
		}
		if (mPosSlider[aID] >= maxSliderPos)
		{
			mPosSlider[aID] = maxSliderPos;
		}
		// A full step beyond the current level changes it by one; a drag of several steps advances
		// one level per pass as the level read back from StatsManager catches up.
		if (mPosSlider[aID] >= aLevel + 1)
		{
			aLvlUpFunc();
		}
		if (mPosSlider[aID] <= aLevel - 1)
		{
			aLvlDownFunc();
		}
	}

	/// <summary>
	/// Draws a ten-level bar (first and last segments 20 pixels, the eight middle ones 15, 160 in
	/// all), turns slider moves into level changes, and records hover for the description, cost and
	/// spinning device.
	/// </summary>
	private void UpgradeBarSetup(Vector2 aPos, int aOldLevel, int aLevel, int aLevelCanBuy, LevelUp aLvlUpFunc, LevelDown aLvlDownFunc, int aID)
	{
		// Example: entry level 3 gives 3×15+5 = 50, covering the 20-pixel first segment and two
		// 15-pixel ones.
		int acquiredWidth = aOldLevel * 15 + 5;
		int canBuyWidth = 0;
		int purchasedLevels = aLevel - aOldLevel;
		int purchasedWidth = 0;
		float minSliderPos = aOldLevel;
		float maxSliderPos = aLevel + aLevelCanBuy;
		// Adds 5 for the wide first segment when buying from 0 and for the wide last one when
		// reaching 10; e.g. 0→2 gives 2×15+5 = 35.
		if (purchasedLevels > 0)
		{
			purchasedWidth += purchasedLevels * 15;
			if (aOldLevel == 0)
			{
				purchasedWidth += 5;
			}
			if (aLevel == 10)
			{
				purchasedWidth += 5;
			}
		}
		// When nothing is owned the first affordable level takes the wide 20-pixel segment; e.g.
		// level 0 with 3 affordable gives 20 + 2×15 = 50.
		if (aLevel == 0 && aLevelCanBuy > 0)
		{
			aLevelCanBuy--;
			canBuyWidth += 20;
			if (aLevelCanBuy == 9)
			{
				canBuyWidth += 20;
			}
		}
		// Reaching level 10 adds the extra width of the wide last segment.
		if (aLevelCanBuy + aLevel >= 10)
		{
			canBuyWidth += 20;
		}
		canBuyWidth += aLevelCanBuy * 15;
		// At the top level the can-buy strip is hidden; these checks use the slider value from the
		// previous pass.
		if (aLevel == 10)
		{
			if (mPosSlider[aID] >= aLevel + 1)
			{
				mUpdateRocket = true;
				aLvlUpFunc();
			}
			if (mPosSlider[aID] <= aLevel - 1)
			{
				mUpdateRocket = true;
				aLvlDownFunc();
			}
			canBuyWidth = 0;
		}
		// At 10 the entry strip gets the last segment's extra 5 pixels (160 in all); at 0 it is
		// hidden instead of the 5-pixel stub.
		if (aOldLevel == 10)
		{
			acquiredWidth += 5;
		}
		else if (aOldLevel == 0)
		{
			acquiredWidth = 0;
		}
		GUI.DrawTexture(new Rect(aPos.x + 10f, aPos.y + 10f, 180f, 30f), mTextureBack);
		GUI.DrawTexture(new Rect(aPos.x + 14f, aPos.y + 11f, acquiredWidth, 16f), mAlreadyAcquired);
		GUI.DrawTexture(new Rect(aPos.x + 14f + acquiredWidth + purchasedWidth, aPos.y + 11f, canBuyWidth, 16f), mCanBuy);
		GUI.DrawTexture(new Rect(aPos.x + 14f + acquiredWidth, aPos.y + 11f, purchasedWidth, 16f), mUpgradeDone);
		float previousSliderPos = mPosSlider[aID];
		// Slider range 0–10, one unit per level.
		mPosSlider[aID] = GUI.HorizontalSlider(new Rect(aPos.x, aPos.y, 192f, 40f), mPosSlider[aID], 0f, 10f, mSliderStyle, mSliderThumbStyle);
		if (Input.GetMouseButtonUp(0))
		{
			mPosSlider[aID] = Mathf.RoundToInt(mPosSlider[aID]);
		}
		if (StatsManager.IsFirstTimeInUpgradeScreen())
		{
			mPosSlider[aID] = previousSliderPos;
		}
		else if (Input.mousePosition.x / Screen.width > aPos.x / 688f && Input.mousePosition.x / Screen.width < (aPos.x + 192f) / 688f && ((Screen.height - Input.mousePosition.y) / Screen.height > aPos.y / 375f) && ((Screen.height - Input.mousePosition.y) / Screen.height < (aPos.y + 40f) / 375f))
		{
			// Hovering any ten-level bar flags a device as hovered; Update only spins one for IDs
			// 3–6.
			mIsOnOneDevice = true;
			mCurrentID = aID;
		}
		// Same clamp as the clothing bar: [entry level, current + affordable].
		if (mPosSlider[aID] <= minSliderPos)
		{
			mPosSlider[aID] = minSliderPos;
		}
		if (mPosSlider[aID] >= maxSliderPos)
		{
			mPosSlider[aID] = maxSliderPos;
		}
		// Each change re-flags the rocket so the matching parts appear or hide on the next pass.
		if (mPosSlider[aID] >= aLevel + 1)
		{
			mUpdateRocket = true;
			aLvlUpFunc();
			SoundFXManager.GetInstance().PlaySound("SliderUpgrade");
		}
		if (mPosSlider[aID] <= aLevel - 1)
		{
			mUpdateRocket = true;
			aLvlDownFunc();
			SoundFXManager.GetInstance().PlaySound("SliderUpgrade");
		}
	}

	/// <summary>
	/// Advances the Space debounce timer and spins the rocket at 5 degrees per second about Y.
	/// </summary>
	private void Update()
	{
		mTimeSpaceBar += Time.deltaTime;
		mRotation += 5f * Time.deltaTime;
		if (mRotation >= 360f)
		{
			mRotation -= 360f;
		}
		mRocket.transform.eulerAngles = new Vector3(0f, mRotation, 0f);
		// Spin the hovered device at 100 degrees per second and reset the other three; IDs 0–2 and
		// 7 match no case and leave all four as they are.
		if (mIsOnOneDevice)
		{
			switch (mCurrentID)
			{
			case 3:
				mRemoteObj.transform.localEulerAngles = Vector3.zero;
				mRocketObj.transform.localEulerAngles = Vector3.zero;
				mScissorsObj.transform.localEulerAngles = Vector3.zero;
				mSpringObj.transform.localEulerAngles = new Vector3(0f, mSpringObj.transform.localEulerAngles.y + 100f * Time.deltaTime, 0f);
				break;
			case 4:
				mRemoteObj.transform.localEulerAngles = Vector3.zero;
				mSpringObj.transform.localEulerAngles = Vector3.zero;
				mScissorsObj.transform.localEulerAngles = Vector3.zero;
				mRocketObj.transform.localEulerAngles = new Vector3(0f, mRocketObj.transform.localEulerAngles.y + 100f * Time.deltaTime, 0f);
				break;
			case 5:
				mRemoteObj.transform.localEulerAngles = Vector3.zero;
				mRocketObj.transform.localEulerAngles = Vector3.zero;
				mSpringObj.transform.localEulerAngles = Vector3.zero;
				mScissorsObj.transform.localEulerAngles = new Vector3(0f, mScissorsObj.transform.localEulerAngles.y + 100f * Time.deltaTime, 0f);
				break;
			case 6:
				mSpringObj.transform.localEulerAngles = Vector3.zero;
				mRocketObj.transform.localEulerAngles = Vector3.zero;
				mScissorsObj.transform.localEulerAngles = Vector3.zero;
				mRemoteObj.transform.localEulerAngles = new Vector3(0f, mRemoteObj.transform.localEulerAngles.y + 100f * Time.deltaTime, 0f);
				break;
			}
			// Returning here skips the reset below while a bar is hovered.
			return;
		}
		// No bar hovered: all devices go back to their rest pose.
		mRemoteObj.transform.localEulerAngles = Vector3.zero;
		mSpringObj.transform.localEulerAngles = Vector3.zero;
		mRocketObj.transform.localEulerAngles = Vector3.zero;
		mScissorsObj.transform.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Draws the whole screen each GUI event; the bar calls both draw and apply level changes, so
	/// their order and IDs must stay in step with mDescription and the cost switch.
	/// </summary>
	private void OnGUI()
	{
		float designWidth = 688f;
		float designHeight = 375f;
		// Scales the 688×375 design space to the screen on each axis; e.g. 1376×750 doubles every
		// rect.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / designWidth, Screen.height / designHeight, 1f));
		int upgradeCost = 0;
		// Cost of the next level for the last hovered bar.
		switch (mCurrentID)
		{
		case 0:
			upgradeCost = StatsManager.GetFuelConsumptionUpgradeCost();
			break;
		case 1:
			upgradeCost = StatsManager.GetAccelerationUpgradeCost();
			break;
		case 2:
			upgradeCost = StatsManager.GetArmorUpgradeCost();
			break;
		case 3:
			upgradeCost = StatsManager.GetSPRINGConsumptionUpgradeCost();
			break;
		case 4:
			upgradeCost = StatsManager.GetROCKETConsumptionUpgradeCost();
			break;
		case 5:
			upgradeCost = StatsManager.GetSCISSORSConsumptionUpgradeCost();
			break;
		case 6:
			upgradeCost = StatsManager.GetREMOTEConsumptionUpgradeCost();
			break;
		case 7:
			upgradeCost = StatsManager.GetClothingUpgradeCost();
			break;
		default:
			upgradeCost = 0;
			break;
		}
		float moneyAreaWidth = 270f;
		// The first call's return value is the drawn width of the number, plus 16 for the money
		// sign, used to centre both in the 270-wide area starting at x 200; e.g. width 100 gives
		// offset 85.
		float moneyWidth = NumberWriter.GetInstance().WriteNumbersBig(new Vector2(0f, 100f), "" + (StatsManager.GetMoney() - mMoneyRamp), false) + 16f;
		float moneyOffsetX = (moneyAreaWidth - moneyWidth) / 2f;
		GUI.DrawTexture(new Rect(200f + moneyOffsetX, 105f, 14f, 21f), mMoneySign);
		NumberWriter.GetInstance().WriteNumbersBig(new Vector2(200f + moneyOffsetX + 16f, 100f), "" + (StatsManager.GetMoney() - mMoneyRamp), true);
		// Panels are drawn after the counter, then the text and bars on top of them.
		GUI.DrawTexture(new Rect(10f, 10f, 190f, 260f), mBGColorPanel);
		GUI.DrawTexture(new Rect(490f, 10f, 190f, 260f), mBGColorPanel);
		GUI.DrawTexture(new Rect(10f, 275f, 190f, 91f), mBGColorPanel);
		GUI.DrawTexture(new Rect(205f, 275f, 280f, 91f), mBGColorPanel);
		GUI.DrawTexture(new Rect(598f, 275f, 66f, 18f), mBGColorPanel);
		GUI.DrawTexture(new Rect(18f, 348f, 11f, 11f), mTextureBack);
		GUI.DrawTexture(new Rect(18f, 303f, 11f, 11f), mAlreadyAcquired);
		GUI.DrawTexture(new Rect(18f, 318f, 11f, 11f), mCanBuy);
		GUI.DrawTexture(new Rect(18f, 333f, 11f, 11f), mUpgradeDone);
		string alreadyUpgradedText = "";
		string canAffordText = "";
		string purchasedText = "";
		string cannotAffordText = "";
		switch (StatsManager.GetBuildLanguage())
		{
		case StatsManager.BuildLanguage.ENGLISH:
		default:
			alreadyUpgradedText = "Already Upgraded";
			canAffordText = "Can Afford";
			purchasedText = "Purchased";
			cannotAffordText = "Cannot Afford";
			break;
		}
		GUI.Label(new Rect(40f, 301f, 300f, 100f), alreadyUpgradedText, customLabelStyle10);
		GUI.Label(new Rect(40f, 316f, 300f, 100f), canAffordText, customLabelStyle10);
		GUI.Label(new Rect(40f, 331f, 300f, 100f), purchasedText, customLabelStyle10);
		GUI.Label(new Rect(40f, 346f, 300f, 100f), cannotAffordText, customLabelStyle10);
		// mCurrentID is always 0–7 here, the only values the bars assign.
		GUI.Label(new Rect(215f, 298f, 265f, 100f), mDescription[mCurrentID], customLabelStyle10);
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(420f, 281f), "" + upgradeCost, true);
		GUI.DrawTexture(new Rect(512f, 19f, 105f, 14f), mTitleAcceleration);
		GUI.DrawTexture(new Rect(512f, 149f, 117f, 14f), mTitleArmor);
		GUI.DrawTexture(new Rect(212f, 282f, 108f, 14f), mTitleDescription);
		GUI.DrawTexture(new Rect(357f, 281f, 60f, 17f), mTitleCost);
		GUI.DrawTexture(new Rect(235f, 10f, 212f, 30f), mTitleAcmeStore);
		GUI.DrawTexture(new Rect(512f, 84f, 145f, 14f), mTitleFuel);
		GUI.DrawTexture(new Rect(24f, 282f, 55f, 14f), mTitleLegend);
		GUI.DrawTexture(new Rect(32f, 214f, 141f, 14f), mTitleRemote);
		GUI.DrawTexture(new Rect(32f, 84f, 136f, 14f), mTitleRocket);
		GUI.DrawTexture(new Rect(32f, 149f, 166f, 14f), mTitleScissors);
		GUI.DrawTexture(new Rect(32f, 19f, 139f, 14f), mTitleSpring);
		GUI.DrawTexture(new Rect(208f, 45f, 274f, 30f), mTitleUpgradeText);
		GUI.DrawTexture(new Rect(512f, 214f, 159f, 14f), mTitleWinterAccessories);
		// The counter animation waits until the intro popup is dismissed.
		if (!StatsManager.IsFirstTimeInUpgradeScreen())
		{
			if (mMoneyRamp > 0)
			{
				if (!mCashSoundPlaying)
				{
					SoundFXManager.GetInstance().PlaySoundLooping("CashAccumulating");
					mCashSoundPlaying = true;
				}
				// Each pass drains mMoneyLastAttempt / 2 × deltaTime, rounded up so at least 1
				// goes per pass and the ramp always reaches zero; e.g. 1000 earned with deltaTime
				// 0.02 drains 10.
				mMoneyRamp -= Mathf.CeilToInt(mMoneyLastAttempt / mTimeToShowMoneyWon * Time.deltaTime);
				// End of the drain: clamp to zero and reuse the timer and Y for the floating
				// "+amount".
				if (mMoneyRamp <= 0)
				{
					SoundFXManager.GetInstance().StopSound("CashAccumulating");
					SoundFXManager.GetInstance().PlaySound("CashCollect");
					mMoneyRamp = 0;
					mTimeToShowMoneyWon = 0f;
					mCurrentY = 70f;
				}
			}
			else if (mTimeToShowMoneyWon < 1.5f)
			{
				// With nothing earned the ramp starts at 0 and the timer at 2, so this branch
				// never runs.
				mTimeToShowMoneyWon += Time.deltaTime;
				mCurrentY -= mMovementSpeed * Time.deltaTime;
				GUI.DrawTexture(new Rect(192f + moneyOffsetX, mCurrentY + 5f, 32f, 32f), mPlusSign);
				NumberWriter.GetInstance().WriteNumbersBig(new Vector2(200f + moneyOffsetX + 16f, mCurrentY), "" + mMoneyLastAttempt, true);
			}
		}
		// The recursive walk runs only after a level change or on the first pass.
		if (mUpdateRocket)
		{
			mUpdateRocket = false;
			SetupAccordingToUpgrade(mRocket);
		}
		// Cleared before the bars so only a bar hovered in this pass can set it again.
		mIsOnOneDevice = false;
		// IDs 0–6 here match the description, cost and device IDs used elsewhere.
		UpgradeBarSetup(new Vector2(490f, 99f), mOldLevelFuelConsumption, StatsManager.GetFuelConsumptionLevel(), StatsManager.GetFuelConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncFuel, mLevelDownFuncFuel, 0);
		UpgradeBarSetup(new Vector2(490f, 34f), mOldLevelAcceleration, StatsManager.GetAccelerationLevel(), StatsManager.GetAccelerationNbLevelAbleToUpgrade(), mLevelUpFuncAcc, mLevelDownFuncAcc, 1);
		UpgradeBarSetup(new Vector2(490f, 164f), mOldLevelArmor, StatsManager.GetArmorLevel(), StatsManager.GetArmorNbLevelAbleToUpgrade(), mLevelUpFuncArmor, mLevelDownFuncArmor, 2);
		UpgradeBarSetup(new Vector2(8f, 34f), mOldLevelSpring, StatsManager.GetSpringLevel(), StatsManager.GetSPRINGConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncSpring, mLevelDownFuncSpring, 3);
		UpgradeBarSetup(new Vector2(8f, 99f), mOldLevelRocket, StatsManager.GetRocketLevel(), StatsManager.GetROCKETConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncRocket, mLevelDownFuncRocket, 4);
		UpgradeBarSetup(new Vector2(8f, 164f), mOldLevelScissors, StatsManager.GetScissorsLevel(), StatsManager.GetSCISSORSConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncScissors, mLevelDownFuncScissors, 5);
		UpgradeBarSetup(new Vector2(8f, 230f), mOldLevelRemote, StatsManager.GetRemoteLevel(), StatsManager.GetREMOTEConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncRemote, mLevelDownFuncRemote, 6);
		// Clothing uses the three-step bar with ID 7.
		UpgradeBarSetupSpecial(new Vector2(490f, 230f), mOldLevelClothing, StatsManager.GetClothingLevel(), StatsManager.GetClothingNbLevelAbleToUpgrade(), mLevelUpFuncClothing, mLevelDownFuncClothing, 7);
		GUI.DrawTexture(new Rect(10f, 12f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(10f, 77f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(10f, 142f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(10f, 206f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(490f, 12f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(490f, 77f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(490f, 142f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(490f, 206f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(590f, 273f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(623f, 273f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(656f, 273f, 23f, 23f), mIconCircle);
		GUI.DrawTexture(new Rect(9f, 14f, 20f, 20f), mIconSPRING);
		GUI.DrawTexture(new Rect(9f, 78f, 20f, 20f), mIconRocket);
		GUI.DrawTexture(new Rect(8f, 141f, 22f, 22f), mIconScissors);
		GUI.DrawTexture(new Rect(6f, 200f, 25f, 25f), mIconRemote);
		GUI.DrawTexture(new Rect(483f, 79f, 28f, 28f), mIconFuel);
		GUI.DrawTexture(new Rect(489f, 11f, 22f, 22f), mIconAcc);
		GUI.DrawTexture(new Rect(489f, 144f, 22f, 22f), mIconArmor);
		GUI.DrawTexture(new Rect(489f, 209f, 20f, 20f), mIconSnow);
		// Each clothing level adds one more icon: glasses, then suit, then skates.
		if (StatsManager.GetClothingLevel() >= 1)
		{
			GUI.DrawTexture(new Rect(584f, 273f, 36f, 22f), mIconGlasses);
			if (StatsManager.GetClothingLevel() >= 2)
			{
				GUI.DrawTexture(new Rect(623f, 268f, 26f, 32f), mIconSuit);
				if (StatsManager.GetClothingLevel() >= 3)
				{
					GUI.DrawTexture(new Rect(654f, 272f, 28f, 28f), mIconSkate);
				}
			}
		}
		// Button or debounced Space; ignored during the intro. Progress is saved as the fade to
		// the game starts.
		if (GUI.Button(new Rect(518f, 296f, 144f, 55f), "", customButtonStyle) || (Input.GetKeyDown(KeyCode.Space) && mTimeSpaceBar > 0.5f))
		{
			if (!StatsManager.IsFirstTimeInUpgradeScreen())
			{
				SoundFXManager.GetInstance().PlayButtonSound();
				mTimeSpaceBar = 0f;
				CameraUtilsHolder.GetInstance().FadeOutLoadLevel("Game");
				StatsManager.SaveProgression();
			}
		}
		GUI.DrawTexture(new Rect(0f, 286f, 180f, 89f), mBackBTNCorner);
		// The button is drawn first, so it still shows during the intro, but clicks there are
		// ignored.
		if (GUI.Button(new Rect(26f, 296f, 144f, 55f), "", customButtonExit) && !StatsManager.IsFirstTimeInUpgradeScreen())
		{
			SoundFXManager.GetInstance().PlayButtonSound();
			mPopupQuit = true;
		}
		// Drawn after the main controls so it covers them.
		if (mPopupQuit)
		{
			GUI.DrawTexture(new Rect(0f, 0f, 688f, 375f), mPopUpBG);
			GUI.DrawTexture(new Rect(144f, 110f, 16f, 152f), mPopUpLeft);
			GUI.DrawTexture(new Rect(160f, 110f, 368f, 137f), mPopUpMiddle);
			GUI.DrawTexture(new Rect(528f, 110f, 16f, 152f), mPopUpRight);
			GUI.DrawTexture(new Rect(270f, 120f, 166f, 30f), mPopUpTitleWarning);
			GUI.DrawTexture(new Rect(170f, 160f, 350f, 50f), mBGColorPanel);
			string quitText = "";
			switch (StatsManager.GetBuildLanguage())
			{
			case StatsManager.BuildLanguage.ENGLISH:
			default:
				quitText = "Quitting will reset all your progress. \n Are you sure you wish to quit ?";
				break;
			}
			GUI.Label(new Rect(175f, 170f, 340f, 90f), quitText, customLabelStyle);
			// mQuitting keeps a repeated click from starting a second fade.
			if (GUI.Button(new Rect(280f, 210f, 62f, 38f), "", customButtonYes) && !mQuitting)
			{
				SoundFXManager.GetInstance().PlayButtonSound();
				CameraUtilsHolder.GetInstance().FadeOutLoadLevel("MainMenu");
				mQuitting = true;
			}
			// Closing restores the cached hover/active backgrounds, which also covers any that
			// were blanked for the intro.
			if (GUI.Button(new Rect(360f, 212f, 47f, 36f), "", customButtonNo) && !mQuitting)
			{
				SoundFXManager.GetInstance().PlayButtonSound();
				mPopupQuit = false;
				mSliderThumbStyle.hover.background = mStyleOverThumb;
				mSliderThumbStyle.active.background = mStyleActiveThumb;
				customButtonStyle.hover.background = mStyleOverButton;
				customButtonStyle.active.background = mStyleActiveButton;
				customButtonExit.hover.background = mStyleOverQuit;
				customButtonExit.active.background = mStyleActiveQuit;
			}
		}
		// Everything below is the first-visit intro only.
		if (!StatsManager.IsFirstTimeInUpgradeScreen())
		{
			return;
		}
		GUI.DrawTexture(new Rect(0f, 0f, 688f, 375f), mPopUpBG);
		GUI.DrawTexture(new Rect(144f, 87f, 16f, 200f), mPopUpLeft);
		GUI.DrawTexture(new Rect(160f, 87f, 368f, 180f), mPopUpMiddle);
		GUI.DrawTexture(new Rect(528f, 87f, 16f, 200f), mPopUpRight);
		GUI.DrawTexture(new Rect(166f, 100f, 360f, 50f), mPopUpTitle);
		GUI.DrawTexture(new Rect(170f, 150f, 350f, 80f), mBGColorPanel);
		string firstTimeText = "";
		switch (StatsManager.GetBuildLanguage())
		{
		case StatsManager.BuildLanguage.ENGLISH:
		default:
			firstTimeText = "Here you can upgrade your rocket with the money earned from each chase after the Road Runner. These upgrades will help you fly further on the road and by getting further, you will make more money. Soon, the Road Runner will be yours!";
			break;
		}
		GUI.Label(new Rect(175f, 155f, 340f, 90f), firstTimeText, customLabelStyle12);
		// Same 0.5 s Space debounce as the play button; resetting the timer keeps this press from
		// also starting the game.
		if (GUI.Button(new Rect(320f, 225f, 48f, 48f), "", customButtonOk) || (Input.GetKeyDown(KeyCode.Space) && mTimeSpaceBar > 0.5f))
		{
			SoundFXManager.GetInstance().PlayButtonSound();
			mTimeSpaceBar = 0f;
			mSliderThumbStyle.hover.background = mStyleOverThumb;
			mSliderThumbStyle.active.background = mStyleActiveThumb;
			customButtonStyle.hover.background = mStyleOverButton;
			customButtonStyle.active.background = mStyleActiveButton;
			customButtonExit.hover.background = mStyleOverQuit;
			customButtonExit.active.background = mStyleActiveQuit;
			// The intro state is passed to StatsManager, and the styles above are restored before
			// it.
			StatsManager.FirstTimeUpgradeScreen();
		}
	}
}
