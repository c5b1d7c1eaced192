using UnityEngine;

public class UpgradeScreenGUI : MonoBehaviour
{
	private bool mIsOnOneDevice;

	private GameObject mSpringObj;

	private GameObject mScissorsObj;

	private GameObject mRemoteObj;

	private GameObject mRocketObj;

	public GameObject mSceneUpgrade;

	public GameObject mRocket;

	public GUIStyle customButtonStyle;

	public GUIStyle customButtonExit;

	public GUIStyle customLabelStyle;

	public GUIStyle customLabelStyle12;

	public GUIStyle customLabelStyle10;

	public GUIStyle customLabelStyle10Middle;

	public GUIStyle customLabelLegendStyle;

	public GUIStyle customLabelMoneyStyle;

	public GUIStyle mSliderThumbStyle;

	public GUIStyle mSliderStyle;

	public GUIStyle mSliderStyle02;

	public Texture mTextureBack;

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

	private Texture2D mStyleOverThumb;

	private Texture2D mStyleActiveThumb;

	private Texture2D mStyleOverButton;

	private Texture2D mStyleActiveButton;

	private Texture2D mStyleOverQuit;

	private Texture2D mStyleActiveQuit;

	private string[] mDescription;

	private int mCurrentID;

	private bool mUpdateRocket;

	private float mRotation;

	private float[] mPosSlider;

	private float[] mOldPosSlider;

	private int mOldLevelFuelConsumption;

	private int mOldLevelAcceleration;

	private int mOldLevelArmor;

	private int mOldLevelRocket;

	private int mOldLevelRemote;

	private int mOldLevelSpring;

	private int mOldLevelScissors;

	private int mOldLevelClothing;

	private int mMoneyLastAttempt;

	private int mMoneyRamp;

	private float mTimeToShowMoneyWon;

	private float mMovementSpeed;

	private float mCurrentY;

	private float mTimeSpaceBar;

	private bool mPopupQuit;

	private bool mQuitting;

	private bool mCashSoundPlaying;

	public delegate void LevelUp();

	public delegate void LevelDown();

	private UpgradeScreenGUI.LevelUp mLevelUpFuncFuel;

	private UpgradeScreenGUI.LevelDown mLevelDownFuncFuel;

	private UpgradeScreenGUI.LevelUp mLevelUpFuncAcc;

	private UpgradeScreenGUI.LevelDown mLevelDownFuncAcc;

	private UpgradeScreenGUI.LevelUp mLevelUpFuncArmor;

	private UpgradeScreenGUI.LevelDown mLevelDownFuncArmor;

	private UpgradeScreenGUI.LevelUp mLevelUpFuncRocket;

	private UpgradeScreenGUI.LevelDown mLevelDownFuncRocket;

	private UpgradeScreenGUI.LevelUp mLevelUpFuncRemote;

	private UpgradeScreenGUI.LevelDown mLevelDownFuncRemote;

	private UpgradeScreenGUI.LevelUp mLevelUpFuncScissors;

	private UpgradeScreenGUI.LevelDown mLevelDownFuncScissors;

	private UpgradeScreenGUI.LevelUp mLevelUpFuncSpring;

	private UpgradeScreenGUI.LevelDown mLevelDownFuncSpring;

	private UpgradeScreenGUI.LevelUp mLevelUpFuncClothing;

	private UpgradeScreenGUI.LevelDown mLevelDownFuncClothing;

	private void Start()
	{
		StatsManager.RecoverProgression();
		mSpringObj = mSceneUpgrade.transform.Find("RocketScene_Ressort").gameObject;
		mScissorsObj = mSceneUpgrade.transform.Find("RocketScene_Scisors").gameObject;
		mRemoteObj = mSceneUpgrade.transform.Find("RocketScene_Detonator").gameObject;
		mRocketObj = mSceneUpgrade.transform.Find("RocketScene_Missile").gameObject;
		mIsOnOneDevice = false;
		mPopupQuit = false;
		mQuitting = false;
		mTimeSpaceBar = 0f;
		mMoneyLastAttempt = StatsManager.GetAttemptMoney();
		mMoneyRamp = mMoneyLastAttempt;
		mTimeToShowMoneyWon = 2f;
		mMovementSpeed = 10f;
		StatsManager.CompileData();
		mUpdateRocket = true;
		mRotation = 0f;
		mPosSlider = new float[8];
		mOldPosSlider = new float[8];
		for (int i = 0; i < 8; i++)
		{
			mPosSlider[i] = 0f;
			mOldPosSlider[i] = 0f;
		}
		mOldLevelFuelConsumption = StatsManager.GetFuelConsumptionLevel();
		mOldLevelAcceleration = StatsManager.GetAccelerationLevel();
		mOldLevelArmor = StatsManager.GetArmorLevel();
		mOldLevelRocket = StatsManager.GetRocketLevel();
		mOldLevelRemote = StatsManager.GetRemoteLevel();
		mOldLevelScissors = StatsManager.GetScissorsLevel();
		mOldLevelClothing = StatsManager.GetClothingLevel();
		mOldLevelSpring = StatsManager.GetSpringLevel();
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
		mStyleOverThumb = mSliderThumbStyle.hover.background;
		mStyleActiveThumb = mSliderThumbStyle.active.background;
		mStyleOverButton = customButtonStyle.hover.background;
		mStyleActiveButton = customButtonStyle.active.background;
		mStyleOverQuit = customButtonExit.hover.background;
		mStyleActiveQuit = customButtonExit.active.background;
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

	private void SetupAccordingToUpgrade(GameObject aObj)
	{
		for (int i = 0; i < aObj.transform.childCount; i++)
		{
			SetupAccordingToUpgrade(aObj.transform.GetChild(i).gameObject);
		}
		if (string.Compare(aObj.name, 0, "ArmorUpgrade", 0, 5) == 0)
		{
			int num = System.Convert.ToInt32(aObj.name.Substring(12, 2), 10);
			if (StatsManager.GetArmorLevel() < num)
			{
				aObj.renderer.enabled = false;
			}
			else
			{
				aObj.renderer.enabled = true;
			}
		}
		if (string.Compare(aObj.name, 0, "FuelUpgrade", 0, 4) == 0)
		{
			int num2 = System.Convert.ToInt32(aObj.name.Substring(11, 2), 10);
			if (StatsManager.GetFuelConsumptionLevel() < num2)
			{
				aObj.renderer.enabled = false;
			}
			else
			{
				aObj.renderer.enabled = true;
			}
		}
		if (string.Compare(aObj.name, 0, "SpeedUpgrade", 0, 5) == 0)
		{
			int num3 = System.Convert.ToInt32(aObj.name.Substring(12, 2), 10);
			if (StatsManager.GetAccelerationLevel() < num3)
			{
				aObj.renderer.enabled = false;
			}
			else
			{
				aObj.renderer.enabled = true;
			}
		}
	}

	private void UpgradeBarSetupSpecial(Vector2 aPos, int aOldLevel, int aLevel, int aLevelCanBuy, LevelUp aLvlUpFunc, LevelDown aLvlDownFunc, int aID)
	{
		int num = 0;
		int num2 = aLevelCanBuy * 54;
		int num3 = (aLevel - aOldLevel) * 54;
		float num4 = (float)aOldLevel;
		float num5 = (float)(aLevel + aLevelCanBuy);
		switch (aOldLevel)
		{
		case 0:
			num = 0;
			break;
		case 1:
			num = 54;
			break;
		case 2:
			num = 108;
			break;
		case 3:
			num = 162;
			break;
		}
		Rect position = new Rect(aPos.x + 10f, aPos.y + 10f, 180f, 30f);
		GUI.DrawTexture(position, mTextureBack);
		Rect position2 = new Rect(aPos.x + 14f, aPos.y + 11f, (float)num, 16f);
		GUI.DrawTexture(position2, mAlreadyAcquired);
		Rect position3 = new Rect(aPos.x + 14f + (float)num + (float)num3, aPos.y + 11f, (float)num2, 16f);
		GUI.DrawTexture(position3, mCanBuy);
		Rect position4 = new Rect(aPos.x + 14f + (float)num, aPos.y + 11f, (float)num3, 16f);
		GUI.DrawTexture(position4, mUpgradeDone);
		float num6 = mPosSlider[aID];
		mPosSlider[aID] = GUI.HorizontalSlider(new Rect(aPos.x, aPos.y, 192f, 40f), mPosSlider[aID], 0f, 3f, mSliderStyle02, mSliderThumbStyle);
		if (Input.GetMouseButtonUp(0))
		{
			mPosSlider[aID] = Mathf.RoundToInt(mPosSlider[aID]);
		}
		if (StatsManager.IsFirstTimeInUpgradeScreen())
		{
			mPosSlider[aID] = num6;
		}
		else if ((float)Input.mousePosition.x / (float)Screen.width > aPos.x / 688f && (float)Input.mousePosition.x / (float)Screen.width < (aPos.x + 192f) / 688f && (((float)Screen.height - Input.mousePosition.y) / (float)Screen.height > aPos.y / 375f) && (((float)Screen.height - Input.mousePosition.y) / (float)Screen.height < (aPos.y + 40f) / 375f))
		{
			mCurrentID = aID;
		}
		if (mPosSlider[aID] <= num4)
		{
			mPosSlider[aID] = num4;
		}
		if (mPosSlider[aID] >= num5)
		{
			mPosSlider[aID] = num5;
		}
		if (mPosSlider[aID] >= (float)(aLevel + 1))
		{
			aLvlUpFunc();
		}
		if (mPosSlider[aID] <= (float)(aLevel - 1))
		{
			aLvlDownFunc();
		}
	}

	private void UpgradeBarSetup(Vector2 aPos, int aOldLevel, int aLevel, int aLevelCanBuy, LevelUp aLvlUpFunc, LevelDown aLvlDownFunc, int aID)
	{
		int num = aOldLevel * 15 + 5;
		int num2 = 0;
		int num3 = aLevel - aOldLevel;
		int num4 = 0;
		float num5 = (float)aOldLevel;
		float num6 = (float)(aLevel + aLevelCanBuy);
		if (num3 > 0)
		{
			num4 += num3 * 15;
			if (aOldLevel == 0)
			{
				num4 += 5;
			}
			if (aLevel == 10)
			{
				num4 += 5;
			}
		}
		if (aLevel == 0 && aLevelCanBuy > 0)
		{
			aLevelCanBuy--;
			num2 += 20;
			if (aLevelCanBuy == 9)
			{
				num2 += 20;
			}
		}
		if (aLevelCanBuy + aLevel >= 10)
		{
			num2 += 20;
		}
		num2 += aLevelCanBuy * 15;
		if (aLevel == 10)
		{
			if (mPosSlider[aID] >= (float)(aLevel + 1))
			{
				mUpdateRocket = true;
				aLvlUpFunc();
			}
			if (mPosSlider[aID] <= (float)(aLevel - 1))
			{
				mUpdateRocket = true;
				aLvlDownFunc();
			}
			num2 = 0;
		}
		if (aOldLevel == 10)
		{
			num += 5;
		}
		else if (aOldLevel == 0)
		{
			num = 0;
		}
		Rect position = new Rect(aPos.x + 10f, aPos.y + 10f, 180f, 30f);
		GUI.DrawTexture(position, mTextureBack);
		Rect position2 = new Rect(aPos.x + 14f, aPos.y + 11f, (float)num, 16f);
		GUI.DrawTexture(position2, mAlreadyAcquired);
		Rect position3 = new Rect(aPos.x + 14f + (float)num + (float)num4, aPos.y + 11f, (float)num2, 16f);
		GUI.DrawTexture(position3, mCanBuy);
		Rect position4 = new Rect(aPos.x + 14f + (float)num, aPos.y + 11f, (float)num4, 16f);
		GUI.DrawTexture(position4, mUpgradeDone);
		float num7 = mPosSlider[aID];
		mPosSlider[aID] = GUI.HorizontalSlider(new Rect(aPos.x, aPos.y, 192f, 40f), mPosSlider[aID], 0f, 10f, mSliderStyle, mSliderThumbStyle);
		if (Input.GetMouseButtonUp(0))
		{
			mPosSlider[aID] = Mathf.RoundToInt(mPosSlider[aID]);
		}
		if (StatsManager.IsFirstTimeInUpgradeScreen())
		{
			mPosSlider[aID] = num7;
		}
		else if ((float)Input.mousePosition.x / (float)Screen.width > aPos.x / 688f && (float)Input.mousePosition.x / (float)Screen.width < (aPos.x + 192f) / 688f && (((float)Screen.height - Input.mousePosition.y) / (float)Screen.height > aPos.y / 375f) && (((float)Screen.height - Input.mousePosition.y) / (float)Screen.height < (aPos.y + 40f) / 375f))
		{
			mIsOnOneDevice = true;
			mCurrentID = aID;
		}
		if (mPosSlider[aID] <= num5)
		{
			mPosSlider[aID] = num5;
		}
		if (mPosSlider[aID] >= num6)
		{
			mPosSlider[aID] = num6;
		}
		if (mPosSlider[aID] >= (float)(aLevel + 1))
		{
			mUpdateRocket = true;
			aLvlUpFunc();
			SoundFXManager.GetInstance().PlaySound("SliderUpgrade");
		}
		if (mPosSlider[aID] <= (float)(aLevel - 1))
		{
			mUpdateRocket = true;
			aLvlDownFunc();
			SoundFXManager.GetInstance().PlaySound("SliderUpgrade");
		}
	}

	private void Update()
	{
		mTimeSpaceBar += Time.deltaTime;
		mRotation += 5f * Time.deltaTime;
		if (mRotation >= 360f)
		{
			mRotation -= 360f;
		}
		mRocket.transform.eulerAngles = new Vector3(0f, mRotation, 0f);
		if (mIsOnOneDevice)
		{
			switch (mCurrentID)
			{
			case 3:
				mRemoteObj.transform.localEulerAngles = default(Vector3);
				mRocketObj.transform.localEulerAngles = default(Vector3);
				mScissorsObj.transform.localEulerAngles = default(Vector3);
				mSpringObj.transform.localEulerAngles = new Vector3(0f, mSpringObj.transform.localEulerAngles.y + 100f * Time.deltaTime, 0f);
				break;
			case 4:
				mRemoteObj.transform.localEulerAngles = default(Vector3);
				mSpringObj.transform.localEulerAngles = default(Vector3);
				mScissorsObj.transform.localEulerAngles = default(Vector3);
				mRocketObj.transform.localEulerAngles = new Vector3(0f, mRocketObj.transform.localEulerAngles.y + 100f * Time.deltaTime, 0f);
				break;
			case 5:
				mRemoteObj.transform.localEulerAngles = default(Vector3);
				mRocketObj.transform.localEulerAngles = default(Vector3);
				mSpringObj.transform.localEulerAngles = default(Vector3);
				mScissorsObj.transform.localEulerAngles = new Vector3(0f, mScissorsObj.transform.localEulerAngles.y + 100f * Time.deltaTime, 0f);
				break;
			case 6:
				mSpringObj.transform.localEulerAngles = default(Vector3);
				mRocketObj.transform.localEulerAngles = default(Vector3);
				mScissorsObj.transform.localEulerAngles = default(Vector3);
				mRemoteObj.transform.localEulerAngles = new Vector3(0f, mRemoteObj.transform.localEulerAngles.y + 100f * Time.deltaTime, 0f);
				break;
			}
			return;
		}
		mRemoteObj.transform.localEulerAngles = default(Vector3);
		mSpringObj.transform.localEulerAngles = default(Vector3);
		mRocketObj.transform.localEulerAngles = default(Vector3);
		mScissorsObj.transform.localEulerAngles = default(Vector3);
	}

	private void OnGUI()
	{
		float num = 688f;
		float num2 = 375f;
		Quaternion identity = Quaternion.identity;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, identity, new Vector3((float)Screen.width / num, (float)Screen.height / num2, 1f));
		int num3 = 0;
		switch (mCurrentID)
		{
		case 0:
			num3 = StatsManager.GetFuelConsumptionUpgradeCost();
			break;
		case 1:
			num3 = StatsManager.GetAccelerationUpgradeCost();
			break;
		case 2:
			num3 = StatsManager.GetArmorUpgradeCost();
			break;
		case 3:
			num3 = StatsManager.GetSPRINGConsumptionUpgradeCost();
			break;
		case 4:
			num3 = StatsManager.GetROCKETConsumptionUpgradeCost();
			break;
		case 5:
			num3 = StatsManager.GetSCISSORSConsumptionUpgradeCost();
			break;
		case 6:
			num3 = StatsManager.GetREMOTEConsumptionUpgradeCost();
			break;
		case 7:
			num3 = StatsManager.GetClothingUpgradeCost();
			break;
		default:
			num3 = 0;
			break;
		}
		float num4 = 270f;
		float num5 = (float)NumberWriter.GetInstance().WriteNumbersBig(new Vector2(0f, 100f), "" + (StatsManager.GetMoney() - mMoneyRamp), false) + 16f;
		float num6 = (num4 - num5) / 2f;
		Rect position = new Rect(200f + num6, 105f, 14f, 21f);
		GUI.DrawTexture(position, mMoneySign);
		NumberWriter.GetInstance().WriteNumbersBig(new Vector2(200f + num6 + 16f, 100f), "" + (StatsManager.GetMoney() - mMoneyRamp), true);
		Rect position2 = new Rect(10f, 10f, 190f, 260f);
		GUI.DrawTexture(position2, mBGColorPanel);
		Rect position3 = new Rect(490f, 10f, 190f, 260f);
		GUI.DrawTexture(position3, mBGColorPanel);
		Rect position4 = new Rect(10f, 275f, 190f, 91f);
		GUI.DrawTexture(position4, mBGColorPanel);
		Rect position5 = new Rect(205f, 275f, 280f, 91f);
		GUI.DrawTexture(position5, mBGColorPanel);
		Rect position6 = new Rect(598f, 275f, 66f, 18f);
		GUI.DrawTexture(position6, mBGColorPanel);
		Rect position7 = new Rect(18f, 348f, 11f, 11f);
		GUI.DrawTexture(position7, mTextureBack);
		Rect position8 = new Rect(18f, 303f, 11f, 11f);
		GUI.DrawTexture(position8, mAlreadyAcquired);
		Rect position9 = new Rect(18f, 318f, 11f, 11f);
		GUI.DrawTexture(position9, mCanBuy);
		Rect position10 = new Rect(18f, 333f, 11f, 11f);
		GUI.DrawTexture(position10, mUpgradeDone);
		string text = "";
		string text2 = "";
		string text3 = "";
		string text4 = "";
		switch (StatsManager.GetBuildLanguage())
		{
		case StatsManager.BuildLanguage.ENGLISH:
		default:
			text = "Already Upgraded";
			text2 = "Can Afford";
			text3 = "Purchased";
			text4 = "Cannot Afford";
			break;
		}
		Rect position11 = new Rect(40f, 301f, 300f, 100f);
		GUI.Label(position11, text, customLabelStyle10);
		Rect position12 = new Rect(40f, 316f, 300f, 100f);
		GUI.Label(position12, text2, customLabelStyle10);
		Rect position13 = new Rect(40f, 331f, 300f, 100f);
		GUI.Label(position13, text3, customLabelStyle10);
		Rect position14 = new Rect(40f, 346f, 300f, 100f);
		GUI.Label(position14, text4, customLabelStyle10);
		Rect position15 = new Rect(215f, 298f, 265f, 100f);
		GUI.Label(position15, mDescription[mCurrentID], customLabelStyle10);
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(420f, 281f), "" + num3, true);
		Rect position16 = new Rect(512f, 19f, 105f, 14f);
		GUI.DrawTexture(position16, mTitleAcceleration);
		Rect position17 = new Rect(512f, 149f, 117f, 14f);
		GUI.DrawTexture(position17, mTitleArmor);
		Rect position18 = new Rect(212f, 282f, 108f, 14f);
		GUI.DrawTexture(position18, mTitleDescription);
		Rect position19 = new Rect(357f, 281f, 60f, 17f);
		GUI.DrawTexture(position19, mTitleCost);
		Rect position20 = new Rect(235f, 10f, 212f, 30f);
		GUI.DrawTexture(position20, mTitleAcmeStore);
		Rect position21 = new Rect(512f, 84f, 145f, 14f);
		GUI.DrawTexture(position21, mTitleFuel);
		Rect position22 = new Rect(24f, 282f, 55f, 14f);
		GUI.DrawTexture(position22, mTitleLegend);
		Rect position23 = new Rect(32f, 214f, 141f, 14f);
		GUI.DrawTexture(position23, mTitleRemote);
		Rect position24 = new Rect(32f, 84f, 136f, 14f);
		GUI.DrawTexture(position24, mTitleRocket);
		Rect position25 = new Rect(32f, 149f, 166f, 14f);
		GUI.DrawTexture(position25, mTitleScissors);
		Rect position26 = new Rect(32f, 19f, 139f, 14f);
		GUI.DrawTexture(position26, mTitleSpring);
		Rect position27 = new Rect(208f, 45f, 274f, 30f);
		GUI.DrawTexture(position27, mTitleUpgradeText);
		Rect position28 = new Rect(512f, 214f, 159f, 14f);
		GUI.DrawTexture(position28, mTitleWinterAccessories);
		if (!StatsManager.IsFirstTimeInUpgradeScreen())
		{
			if (mMoneyRamp > 0)
			{
				if (!mCashSoundPlaying)
				{
					SoundFXManager.GetInstance().PlaySoundLooping("CashAccumulating");
					mCashSoundPlaying = true;
				}
				mMoneyRamp -= Mathf.CeilToInt((float)mMoneyLastAttempt / mTimeToShowMoneyWon * Time.deltaTime);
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
				mTimeToShowMoneyWon += Time.deltaTime;
				mCurrentY -= mMovementSpeed * Time.deltaTime;
				Rect position29 = new Rect(192f + num6, mCurrentY + 5f, 32f, 32f);
				GUI.DrawTexture(position29, mPlusSign);
				NumberWriter.GetInstance().WriteNumbersBig(new Vector2(200f + num6 + 16f, mCurrentY), "" + mMoneyLastAttempt, true);
			}
		}
		if (mUpdateRocket)
		{
			mUpdateRocket = false;
			SetupAccordingToUpgrade(mRocket);
		}
		mIsOnOneDevice = false;
		Vector2 aPos = new Vector2(490f, 99f);
		UpgradeBarSetup(aPos, mOldLevelFuelConsumption, StatsManager.GetFuelConsumptionLevel(), StatsManager.GetFuelConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncFuel, mLevelDownFuncFuel, 0);
		Vector2 aPos2 = new Vector2(490f, 34f);
		UpgradeBarSetup(aPos2, mOldLevelAcceleration, StatsManager.GetAccelerationLevel(), StatsManager.GetAccelerationNbLevelAbleToUpgrade(), mLevelUpFuncAcc, mLevelDownFuncAcc, 1);
		Vector2 aPos3 = new Vector2(490f, 164f);
		UpgradeBarSetup(aPos3, mOldLevelArmor, StatsManager.GetArmorLevel(), StatsManager.GetArmorNbLevelAbleToUpgrade(), mLevelUpFuncArmor, mLevelDownFuncArmor, 2);
		Vector2 aPos4 = new Vector2(8f, 34f);
		UpgradeBarSetup(aPos4, mOldLevelSpring, StatsManager.GetSpringLevel(), StatsManager.GetSPRINGConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncSpring, mLevelDownFuncSpring, 3);
		Vector2 aPos5 = new Vector2(8f, 99f);
		UpgradeBarSetup(aPos5, mOldLevelRocket, StatsManager.GetRocketLevel(), StatsManager.GetROCKETConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncRocket, mLevelDownFuncRocket, 4);
		Vector2 aPos6 = new Vector2(8f, 164f);
		UpgradeBarSetup(aPos6, mOldLevelScissors, StatsManager.GetScissorsLevel(), StatsManager.GetSCISSORSConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncScissors, mLevelDownFuncScissors, 5);
		Vector2 aPos7 = new Vector2(8f, 230f);
		UpgradeBarSetup(aPos7, mOldLevelRemote, StatsManager.GetRemoteLevel(), StatsManager.GetREMOTEConsumptionNbLevelAbleToUpgrade(), mLevelUpFuncRemote, mLevelDownFuncRemote, 6);
		Vector2 aPos8 = new Vector2(490f, 230f);
		UpgradeBarSetupSpecial(aPos8, mOldLevelClothing, StatsManager.GetClothingLevel(), StatsManager.GetClothingNbLevelAbleToUpgrade(), mLevelUpFuncClothing, mLevelDownFuncClothing, 7);
		Rect position30 = new Rect(10f, 12f, 23f, 23f);
		GUI.DrawTexture(position30, mIconCircle);
		Rect position31 = new Rect(10f, 77f, 23f, 23f);
		GUI.DrawTexture(position31, mIconCircle);
		Rect position32 = new Rect(10f, 142f, 23f, 23f);
		GUI.DrawTexture(position32, mIconCircle);
		Rect position33 = new Rect(10f, 206f, 23f, 23f);
		GUI.DrawTexture(position33, mIconCircle);
		Rect position34 = new Rect(490f, 12f, 23f, 23f);
		GUI.DrawTexture(position34, mIconCircle);
		Rect position35 = new Rect(490f, 77f, 23f, 23f);
		GUI.DrawTexture(position35, mIconCircle);
		Rect position36 = new Rect(490f, 142f, 23f, 23f);
		GUI.DrawTexture(position36, mIconCircle);
		Rect position37 = new Rect(490f, 206f, 23f, 23f);
		GUI.DrawTexture(position37, mIconCircle);
		Rect position38 = new Rect(590f, 273f, 23f, 23f);
		GUI.DrawTexture(position38, mIconCircle);
		Rect position39 = new Rect(623f, 273f, 23f, 23f);
		GUI.DrawTexture(position39, mIconCircle);
		Rect position40 = new Rect(656f, 273f, 23f, 23f);
		GUI.DrawTexture(position40, mIconCircle);
		Rect position41 = new Rect(9f, 14f, 20f, 20f);
		GUI.DrawTexture(position41, mIconSPRING);
		Rect position42 = new Rect(9f, 78f, 20f, 20f);
		GUI.DrawTexture(position42, mIconRocket);
		Rect position43 = new Rect(8f, 141f, 22f, 22f);
		GUI.DrawTexture(position43, mIconScissors);
		Rect position44 = new Rect(6f, 200f, 25f, 25f);
		GUI.DrawTexture(position44, mIconRemote);
		Rect position45 = new Rect(483f, 79f, 28f, 28f);
		GUI.DrawTexture(position45, mIconFuel);
		Rect position46 = new Rect(489f, 11f, 22f, 22f);
		GUI.DrawTexture(position46, mIconAcc);
		Rect position47 = new Rect(489f, 144f, 22f, 22f);
		GUI.DrawTexture(position47, mIconArmor);
		Rect position48 = new Rect(489f, 209f, 20f, 20f);
		GUI.DrawTexture(position48, mIconSnow);
		if (StatsManager.GetClothingLevel() >= 1)
		{
			Rect position49 = new Rect(584f, 273f, 36f, 22f);
			GUI.DrawTexture(position49, mIconGlasses);
			if (StatsManager.GetClothingLevel() >= 2)
			{
				Rect position50 = new Rect(623f, 268f, 26f, 32f);
				GUI.DrawTexture(position50, mIconSuit);
				if (StatsManager.GetClothingLevel() >= 3)
				{
					Rect position51 = new Rect(654f, 272f, 28f, 28f);
					GUI.DrawTexture(position51, mIconSkate);
				}
			}
		}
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
		if (GUI.Button(new Rect(26f, 296f, 144f, 55f), "", customButtonExit) && !StatsManager.IsFirstTimeInUpgradeScreen())
		{
			SoundFXManager.GetInstance().PlayButtonSound();
			mPopupQuit = true;
		}
		if (mPopupQuit)
		{
			Rect position52 = new Rect(0f, 0f, 688f, 375f);
			GUI.DrawTexture(position52, mPopUpBG);
			Rect position53 = new Rect(144f, 110f, 16f, 152f);
			GUI.DrawTexture(position53, mPopUpLeft);
			Rect position54 = new Rect(160f, 110f, 368f, 137f);
			GUI.DrawTexture(position54, mPopUpMiddle);
			Rect position55 = new Rect(528f, 110f, 16f, 152f);
			GUI.DrawTexture(position55, mPopUpRight);
			Rect position56 = new Rect(270f, 120f, 166f, 30f);
			GUI.DrawTexture(position56, mPopUpTitleWarning);
			Rect position57 = new Rect(170f, 160f, 350f, 50f);
			GUI.DrawTexture(position57, mBGColorPanel);
			string text5 = "";
			switch (StatsManager.GetBuildLanguage())
			{
			case StatsManager.BuildLanguage.ENGLISH:
			default:
				text5 = "Quitting will reset all your progress. \n Are you sure you wish to quit ?";
				break;
			}
			Rect position58 = new Rect(175f, 170f, 340f, 90f);
			GUI.Label(position58, text5, customLabelStyle);
			Rect position59 = new Rect(280f, 210f, 62f, 38f);
			if (GUI.Button(position59, "", customButtonYes) && !mQuitting)
			{
				SoundFXManager.GetInstance().PlayButtonSound();
				CameraUtilsHolder.GetInstance().FadeOutLoadLevel("MainMenu");
				mQuitting = true;
			}
			Rect position60 = new Rect(360f, 212f, 47f, 36f);
			if (GUI.Button(position60, "", customButtonNo) && !mQuitting)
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
		if (!StatsManager.IsFirstTimeInUpgradeScreen())
		{
			return;
		}
		Rect position61 = new Rect(0f, 0f, 688f, 375f);
		GUI.DrawTexture(position61, mPopUpBG);
		Rect position62 = new Rect(144f, 87f, 16f, 200f);
		GUI.DrawTexture(position62, mPopUpLeft);
		Rect position63 = new Rect(160f, 87f, 368f, 180f);
		GUI.DrawTexture(position63, mPopUpMiddle);
		Rect position64 = new Rect(528f, 87f, 16f, 200f);
		GUI.DrawTexture(position64, mPopUpRight);
		Rect position65 = new Rect(166f, 100f, 360f, 50f);
		GUI.DrawTexture(position65, mPopUpTitle);
		Rect position66 = new Rect(170f, 150f, 350f, 80f);
		GUI.DrawTexture(position66, mBGColorPanel);
		string text6 = "";
		switch (StatsManager.GetBuildLanguage())
		{
		case StatsManager.BuildLanguage.ENGLISH:
		default:
			text6 = "Here you can upgrade your rocket with the money earned from each chase after the Road Runner. These upgrades will help you fly further on the road and by getting further, you will make more money. Soon, the Road Runner will be yours!";
			break;
		}
		Rect position67 = new Rect(175f, 155f, 340f, 90f);
		GUI.Label(position67, text6, customLabelStyle12);
		Rect position68 = new Rect(320f, 225f, 48f, 48f);
		if (GUI.Button(position68, "", customButtonOk) || (Input.GetKeyDown(KeyCode.Space) && mTimeSpaceBar > 0.5f))
		{
			SoundFXManager.GetInstance().PlayButtonSound();
			mTimeSpaceBar = 0f;
			mSliderThumbStyle.hover.background = mStyleOverThumb;
			mSliderThumbStyle.active.background = mStyleActiveThumb;
			customButtonStyle.hover.background = mStyleOverButton;
			customButtonStyle.active.background = mStyleActiveButton;
			customButtonExit.hover.background = mStyleOverQuit;
			customButtonExit.active.background = mStyleActiveQuit;
			StatsManager.FirstTimeUpgradeScreen();
		}
	}
}
