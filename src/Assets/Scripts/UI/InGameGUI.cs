/*
 * Draws the in-game heads-up display with Unity's immediate-mode GUI in a fixed 688x375 design
 * space that is scaled to the screen. It also runs a timing minigame for roadblocks and several
 * pop-up animations. Other game code drives it through public calls: StartMiniGame begins a
 * bouncing arrow that Update moves each frame, MiniGameEnd scores where the arrow stopped, and
 * ShowMinigameSuccess then plays a staged zoom sequence that ProcessRoadblockSuccess advances in
 * Update and OnGUI draws. PowerUpShow and ShowRRPointBonus start PopUpAndFadeIn effects, which
 * Update ticks and OnGUI renders through ShowPopup. The roadblock success sequence and the point
 * bonus both read and advance the same size and stage fields.
 */
using UnityEngine;

public class InGameGUI : MonoBehaviour
{
    /* custom styling */
    public GUIStyle scoreStyle_12;
    public GUIStyle labelStyle_12;
    public GUIStyle customLabelStyle_30;

    //Textures
    public Texture mTitleScore;
    public Texture mTitleFuelHud;
    public Texture mTitleHighScore;
    public Texture mMapRace;
    public Texture mRoadRunnerHead;
    public Texture mCoyoteHead;
    public Texture mTitleStart;
    public Texture mTitleFinish;
    public Texture mIconSun;
    public Texture mIconSnow;
    public Texture mMeterFuelBG;
    public Texture mMeterFuel;
    public Texture mMeterFuelFilling;
    public Texture mIconMPH;
    public Texture mRoadblockPanel;
    public Texture mRoadblockSpaceBar;
    public Texture mRoadblockArrow;
    public Texture mRedTexture;
    public Texture mYellowTexture;
    public Texture mGreenTexture;
    public Texture mAlertMetalPlate;
    public Texture mAlertTrain;
    public Texture mAlertBoulder;
    public Texture mAlertRubberBand;
    public Texture mAlertWinterLoop;
    public Texture mAlertMetalPlateCheck;
    public Texture mAlertTrainCheck;
    public Texture mAlertBoulderCheck;
    public Texture mAlertRubberBandCheck;
    public Texture mAlertWinterLoopCheck;
    public Texture mScore1000;
    public Texture mScore125;
    public Texture mScore250;
    public Texture mPowerUpCreditsGUI;
    public Texture mPowerUpFuelGUI;
    public Texture mPowerUpInvincibilityGUI;
    public Texture mPowerUpMiniCoyoteGUI;
    public Texture mPowerUpSpeedBoostGUI;
    public Texture mPowerUpMegaBoostGUI;
    public Texture mTitleCoyotusHibernus;

    /// <summary>
    /// Texture shown in the roadblock alert popup. OnGUI picks it from the roadblock tag during the
    /// minigame, and ProcessRoadblockSuccess later swaps it for the check image and then the score
    /// image.
    /// </summary>
    private Texture mTheRoadblock;

    /// <summary>
    /// Roadblock passed to StartMiniGame. Its tag selects the alert texture, so it has to be set
    /// before the minigame or the success display runs.
    /// </summary>
    private GameObject mRoadblock;

    /// <summary>
    /// When false, Update freezes the arrow and OnGUI stops after the optional Coyotus Hibernus
    /// title. Pop-up effects and zoom sequences still advance.
    /// </summary>
    private bool mActive;

    private bool mIsRoadblockMinigame;
    private bool mIsRoadblockMinigameSuccess = false;
    private bool mSuccessIsIncreasing;
    private bool mIsRRPointBonus;
    private bool mRRPointAlpha = false;

    /// <summary>
    /// Arrow x in the minigame group's coordinates, bouncing between mMinArrowPos and mMaxArrowPos.
    /// The arrow is drawn 32 wide, so its centre is this value plus 16.
    /// </summary>
    private float mRoadblockArrowPos;

    //miniGame
    private float mArrowSpeed = 0;
    private bool mArrowIncreasing;
    /// <summary>
    /// Bar layout in group coordinates: the yellow zone starts at 65 + mYellowStart, and the green
    /// zone of mGreenLength sits centred inside the yellow zone of mYellowLength.
    /// </summary>
    private float mYellowStart = 0;
    private float mYellowLength = 0;
    private float mGreenLength = 0;
    private float mMinArrowPos;
    private float mMaxArrowPos;

    /// <summary>
    /// Result of the last scoring MiniGameEnd call, 1 for yellow and 2 for green.
    /// ProcessRoadblockSuccess turns it into the 125 or 250 score image.
    /// </summary>
    private int mSectionHit;

    /// <summary>
    /// Scale change per second for the success and bonus zooms. The slower rate is used for
    /// settling moves and the fast one for shrinking away and regrowing.
    /// </summary>
    private static float UI_MAGNIFY_SPEED = 5f;
    private static float UI_MAGNIFY_SPEED_FAST = 15f;

    /// <summary>
    /// Current scale of the zooming popup as a multiple of its texture's native size, where 1 is
    /// native size.
    /// </summary>
    private float mSuccessCurrentSizePerc;

    /// <summary>
    /// Tag copied when the success display starts, used later to choose the matching check texture.
    /// </summary>
    private string mTempTagSuccess;

    private float mSuccessStopTime;

    /// <summary>
    /// Stage index of the zoom sequences. ProcessRoadblockSuccess and ProcessRRPointBonus both step
    /// this same field.
    /// </summary>
    private int mSuccessState;

    private bool mCoyotusSkatus;

    //Pop Up Effects
    private PopUpAndFadeIn mRRPopUpEffect;
    private PopUpAndFadeIn mCreditsEffect;
    private PopUpAndFadeIn mFuelEffect;
    private PopUpAndFadeIn mInvincibilityEffect;
    private PopUpAndFadeIn mMiniCoyoteEffect;
    private PopUpAndFadeIn mSpeedBoostEffect;
    private PopUpAndFadeIn mMegaBoostEffect;

    // use this for initialization
    void Start()
    {
        StatsManager.SaveGameSettings();
        mActive = true;
        mCoyotusSkatus = false;
        mIsRoadblockMinigame = false;
        mIsRoadblockMinigameSuccess = false;
        mIsRRPointBonus = false;
        mMinArrowPos = 50;
        mMaxArrowPos = 175;
        mRoadblockArrowPos = 50;
        mArrowIncreasing = true;
        mYellowStart = 0;
        mYellowLength = 0;
        mGreenLength = 0;
        mArrowSpeed = 0;
        mRRPopUpEffect = new PopUpAndFadeIn();
        mCreditsEffect        = new PopUpAndFadeIn();
        mFuelEffect           = new PopUpAndFadeIn();
        mInvincibilityEffect  = new PopUpAndFadeIn();
        mMiniCoyoteEffect     = new PopUpAndFadeIn();
        mSpeedBoostEffect     = new PopUpAndFadeIn();
        mMegaBoostEffect      = new PopUpAndFadeIn();
    }

    public void SetActive(bool aIsActive)
    {
        mActive = aIsActive;
    }

    public void SetCoyotusSkatus(bool aIsActive)
    {
        mCoyotusSkatus = aIsActive;
    }

    /// <summary>
    /// Shows the minigame for aRoadblock with the given zone layout and an arrow speed in design
    /// units per second. It restarts the arrow at the left end moving right and starts the looping
    /// slider sound.
    /// </summary>
    public void StartMiniGame(GameObject aRoadblock, float aYellowStart, float aYellowLength, float aGreenLength, float aArrowSpeed)
    {
        mRoadblock = aRoadblock;
        mIsRoadblockMinigame = true;

        mRoadblockArrowPos = mMinArrowPos;

        SoundFXManager.GetInstance().PlaySoundLooping("SliderSliding");

        mArrowIncreasing = true;
        mYellowStart = aYellowStart;
        mYellowLength = aYellowLength;
        mGreenLength = aGreenLength;
        mArrowSpeed = aArrowSpeed;
    }

    /// <summary>
    /// Hides the minigame, stops the slider sound and scores the arrow centre against the zones: 2
    /// for green, 1 for yellow, 0 otherwise. Green is checked first because it lies inside yellow.
    /// With mYellowStart 20, mYellowLength 40 and mGreenLength 10, yellow spans 85 to 125 and green
    /// spans 101 to 111. An arrow at 90 has its centre at 106 and returns 2; an arrow at 60 has its
    /// centre at 76 and returns 0.
    /// </summary>
    public int MiniGameEnd()
    {
        mIsRoadblockMinigame = false;

        SoundFXManager.GetInstance().StopSound("SliderSliding");

        float lYellowStartPos = 65 + mYellowStart;
        float lGreenStartPos = 1 + lYellowStartPos + ((mYellowLength - mGreenLength) / 2);

        //check if we're in between the greenstart and the end of it
        if (mRoadblockArrowPos + 16 >= lGreenStartPos
            && mRoadblockArrowPos + 16 <= lGreenStartPos + mGreenLength)
        {
            mSectionHit = 2;
            return 2;
        }

        if (mRoadblockArrowPos + 16 >= lYellowStartPos && mRoadblockArrowPos + 16 <= lYellowStartPos + mYellowLength)
        {
            mSectionHit = 1;
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Starts the success zoom at native size from stage 0 and remembers the roadblock's tag, so
    /// StartMiniGame must have supplied a roadblock first. Update then drives
    /// ProcessRoadblockSuccess each frame.
    /// </summary>
    public void ShowMinigameSuccess()
    {
        mSuccessCurrentSizePerc = 1.0f;
        mIsRoadblockMinigameSuccess = true;
        mSuccessState = 0;

        mTempTagSuccess = mRoadblock.tag;
    }

    /// <summary>
    /// Cuts the success display off at whatever stage it has reached.
    /// </summary>
    public void HideMinigameSuccess()
    {

        Debug.Log("Hideminigamesuccess");
        mIsRoadblockMinigameSuccess = false;
    }

    /// <summary>
    /// Starts the pop-up for aPower just above the coyote and plays its sound. Credits play no
    /// sound here, a fuel barrel uses a different sound in winter mode, and types not listed do
    /// nothing.
    /// </summary>
    public void PowerUpShow(PowerUpManager.PowerType aPower)
    {
        Transform lTransform = GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().transform;

        // Projects a point 0.8 units above the coyote to screen pixels. Subtracting y from the 375
        // design height turns screen y, which grows upward, into the downward-growing GUI y the
        // pop-up uses.
        Vector2 lCoyotePosScreen = camera.WorldToScreenPoint(lTransform.position + new Vector3(0, 0.8f, 0));
        float lHeight = 375 - lCoyotePosScreen.y;
        // Pop up sound here
        switch( aPower )
        {
        case PowerUpManager.PowerType.CREDITS:
            mCreditsEffect.Activate(lHeight);
            break;
        case PowerUpManager.PowerType.BARREL_OF_FUEL:
            mFuelEffect.Activate(lHeight);
			if(StatsManager.IsWinterMode())
			{
				SoundFXManager.GetInstance().PlaySound("PUEnergyDrink");
			}
			else
			{
	            SoundFXManager.GetInstance().PlaySound("PUFuelBarrel");
			}
            break;
        case PowerUpManager.PowerType.INVINCIBILITY:
            mInvincibilityEffect.Activate(lHeight);
            SoundFXManager.GetInstance().PlaySound("PUInvincibility");
            break;
        case PowerUpManager.PowerType.MINI_COYOTE:
            mMiniCoyoteEffect.Activate(lHeight);
            SoundFXManager.GetInstance().PlaySound("PUMiniCoyote");
            break;
        case PowerUpManager.PowerType.MEGA_BOOST:
            mMegaBoostEffect.Activate(lHeight);
            SoundFXManager.GetInstance().PlaySound("PUSpeedBoost");
            break;
        case PowerUpManager.PowerType.SPEED_BOOST:
            mSpeedBoostEffect.Activate(lHeight);
            SoundFXManager.GetInstance().PlaySound("PUSpeedBoost");
            break;
        }
    }

    private void VerifyPowerGUItexture(GUITexture aTex, float aWidth, float aHeight)
    {
        if (aTex.enabled)
        {
            aTex.transform.localScale = new Vector3(0, 0, aTex.transform.localScale.z + 25 * Time.deltaTime);
            // Special behaviour
            aTex.pixelInset = new Rect((344 - aWidth / 2) / 688 * Screen.width, aTex.transform.localScale.z / 375 * Screen.height, aWidth / 688 * Screen.width, aHeight / 375 * Screen.height);

            float lAlpha = (200 - aTex.transform.localScale.z )/10;
            if ( lAlpha > 1 )
                lAlpha = 1;

            aTex.color = new Color(0.5f, 0.5f, 0.5f, 0.5f * lAlpha);
            if ( aTex.transform.localScale.z >= 200 )
                aTex.enabled = false;
        }
    }

    /// <summary>
    /// Ticks the pop-up effects and any running zoom sequence every frame. Outside the
    /// introduction, and only while active, it then bounces the minigame arrow.
    /// </summary>
    private void Update()
    {   
        mRRPopUpEffect.Update( Time.deltaTime );
        mCreditsEffect.Update(Time.deltaTime);
        mFuelEffect.Update(Time.deltaTime);
        mInvincibilityEffect.Update(Time.deltaTime);
        mMiniCoyoteEffect.Update(Time.deltaTime);
        mSpeedBoostEffect.Update(Time.deltaTime);
        mMegaBoostEffect.Update(Time.deltaTime);

        if (mIsRoadblockMinigameSuccess)
        {
            ProcessRoadblockSuccess();
        }

        if (mIsRRPointBonus)
        {
            ProcessRRPointBonus();
        }

        if (GameManager.GetInstance().GetGameState() == GameState.INTRODUCTION || !mActive)
        {
            return;
        }

        float lWinterModeOffset = 42;

        if (StatsManager.IsWinterMode())
            lWinterModeOffset = 70;

        // The arrow keeps moving even while no minigame is shown; StartMiniGame resets its
        // position and direction anyway.
        if(mArrowIncreasing)
        {
            // Dividing by Time.timeScale cancels the game's time scaling, so the arrow keeps its
            // real-time speed when gameplay is slowed. At speed 100 and timeScale 0.5, a deltaTime
            // of 0.02 moves it 4 units.
            mRoadblockArrowPos += mArrowSpeed * ((1f / Time.timeScale) * Time.deltaTime);

            // Clamping at each end and reversing makes the arrow ping-pong between 50 and 175.
            if(mRoadblockArrowPos >= mMaxArrowPos)
            {
                mRoadblockArrowPos = mMaxArrowPos;
                mArrowIncreasing = false;
            }
        }
        else
        {
            mRoadblockArrowPos -= mArrowSpeed * ((1f / Time.timeScale) * Time.deltaTime);

            if (mRoadblockArrowPos <= mMinArrowPos)
            {
                mRoadblockArrowPos = mMinArrowPos;
                mArrowIncreasing = true;
            }
        }
    }

    /// <summary>
    /// Draws the HUD on each GUI event in the 688x375 design space. Every Rect below is in those
    /// units and the matrix stretches them to the real screen, so on a 1376x750 screen each unit is
    /// 2 pixels.
    /// </summary>
    private void OnGUI()
    {
        //define resolution
        float lres_width = 688;
        float lres_height = 375;
        //get screen dimensions
        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        Matrix4x4 mtxtri = Matrix4x4.TRS(position, rotation, new Vector3(Screen.width / lres_width, Screen.height / lres_height, 1));
        GUI.matrix = mtxtri;

        // Drawn before the state check, so this title appears during the introduction and while
        // the HUD is inactive.
        if (mCoyotusSkatus)
        {
            Rect lCoyotusHibernusRect = new Rect(240, 250, 246, 50);
            GUI.DrawTexture(lCoyotusHibernusRect, mTitleCoyotusHibernus);
        }

        if (GameManager.GetInstance().GetGameState() == GameState.INTRODUCTION || !mActive)
        {
            return;
        }

        // Fraction of starting fuel left. At 50 of 100, the fill bar is drawn 64.5 units wide out
        // of 129.
        float lFuelPerc = StatsManager.GetFuel() / GameManager.GetInstance().GetGameProperties().mFuelAtStart;

		float lCoyoteStartY = 265;
		float lCoyoteFinalY = 85;
        // Race map progress: the coyote uses its run distance and the road runner uses that
        // distance plus its lead, each divided by the distance where the third section ends. Both
        // are clamped to 1 so the heads stop at the finish.
        float lCoyoteAdvance = StatsManager.GetAttemptDistance() / GameManager.GetInstance().GetGameProperties().mDistanceThirdSectionEnd;
        float lRoadRunnerAdvance = (StatsManager.GetAttemptDistance()  + GameManager.GetInstance().GetRoadrunnerManager().GetRoadRunnerDistance()) / GameManager.GetInstance().GetGameProperties().mDistanceThirdSectionEnd;

        if (lCoyoteAdvance > 1)
            lCoyoteAdvance = 1;

        if (lRoadRunnerAdvance > 1)
            lRoadRunnerAdvance = 1;

        float lWinterDisplacement = 0;
        // Heads move up the map from y 265 at the start to 85 at the end. At half way, y is 265 -
        // 180 * 0.5 = 175.
        float lCoyoteY = lCoyoteStartY - (lCoyoteStartY - lCoyoteFinalY) * lCoyoteAdvance;
        float lRoadRunnerY = lCoyoteStartY - (lCoyoteStartY - lCoyoteFinalY) * lRoadRunnerAdvance;

        // Winter mode uses a different header layout, hides the race map and shifts the fuel meter
        // 30 units right.
        if (StatsManager.IsWinterMode())
        {
            lWinterDisplacement = 30;
            Rect lTitleScoreRect = new Rect(2, 2, 72, 36);
            GUI.DrawTexture(lTitleScoreRect, mTitleScore);

            Rect lTitleFuelHudRect = new Rect(2, 35, 96, 36);
            GUI.DrawTexture(lTitleFuelHudRect, mTitleFuelHud);
        }
        else
        {
            Rect lTitleScoreRect = new Rect(10, 10, 71, 29);
            GUI.DrawTexture(lTitleScoreRect, mTitleScore);

            Rect lTitleFuelHudRect = new Rect(10, 40, 56, 30);
            GUI.DrawTexture(lTitleFuelHudRect, mTitleFuelHud);

            Rect lMapRaceRect = new Rect(595, 108, 66, 205);
            GUI.DrawTexture(lMapRaceRect, mMapRace);

            Rect lRoadRunnerRect = new Rect(576, lRoadRunnerY, 56, 61);
            GUI.DrawTexture(lRoadRunnerRect, mRoadRunnerHead);

            Rect lCoyoteRect = new Rect(630, lCoyoteY, 56, 61);
            GUI.DrawTexture(lCoyoteRect, mCoyoteHead);

			Rect lTitleStartRect = new Rect(604, 280, 52, 17);
            GUI.DrawTexture(lTitleStartRect, mTitleStart);

			Rect lTitleFinishRect = new Rect(603, 126, 53, 17);
            GUI.DrawTexture(lTitleFinishRect, mTitleFinish);
        }

        Rect lTitleHighscoreRect = new Rect(445, 16, 133, 16);
        GUI.DrawTexture(lTitleHighscoreRect, mTitleHighScore);


        Rect lIconSunRect = new Rect(580, 10, 32, 32);
        GUI.DrawTexture(lIconSunRect, mIconSun);

        if(StatsManager.IsWinterUnlocked())
        {
            Rect lIconSnowRect = new Rect(580, 40, 32, 32);
            GUI.DrawTexture(lIconSnowRect, mIconSnow);
        }

        Rect lMeterFuelBGRect = new Rect(9 + lWinterDisplacement + 63, 54, 129, 15);
        GUI.DrawTexture(lMeterFuelBGRect, mMeterFuelBG);

        // Background, filled part and foreground frame share one rect so the fill shows through
        // the frame. Only the fill's width changes.
        Rect lMeterFuelRect = new Rect(9 + lWinterDisplacement + 63, 54, 129 * lFuelPerc, 15);
        GUI.DrawTexture(lMeterFuelRect, mMeterFuelFilling);

        Rect lMeterFuelForgroundRect = new Rect(9 + lWinterDisplacement + 63, 54, 129, 15);
        GUI.DrawTexture(lMeterFuelForgroundRect, mMeterFuel);

        Rect lMPHRect = new Rect(640, 338, 36, 16);
        GUI.DrawTexture(lMPHRect, mIconMPH);


        float lTimerStartX = 580;

        // Speed shown is road speed times 5, rounded. The first call's return value is subtracted
        // from the second call's x as a width, right-aligning the digits to end near x 637.
        float lNumberSize1 = NumberWriter.GetInstance().WriteNumbersBig(new Vector2(lTimerStartX, 328), "" + Mathf.RoundToInt(GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() * 5), false);
        NumberWriter.GetInstance().WriteNumbersBig(new Vector2(lTimerStartX + 60 - lNumberSize1 - 3, 328), "" + Mathf.RoundToInt(GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() * 5), true);

        NumberWriter.GetInstance().WriteNumbersBig(new Vector2(82, 5), "" + StatsManager.GetAttemptScore(), true);

        NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(600, 17), "" + StatsManager.GetSummerHighscore(), true);

        if (StatsManager.IsWinterUnlocked())
            NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(600, 46), "" + StatsManager.GetWinterHighscore(), true);


        // The alert icon is chosen from the roadblock tag, falling back to the train icon for
        // unknown tags. The bar and arrow are drawn in a group offset by (226, 50), so they share
        // the coordinates MiniGameEnd scores against.
        if (mIsRoadblockMinigame)
        {
            mTheRoadblock = mAlertTrain;
            switch (mRoadblock.tag)
            {
                case "Train":
                    mTheRoadblock = mAlertTrain;
                    break;
                case "Boulder":
                    mTheRoadblock = mAlertBoulder;
                    break;
                case "MetalPanel":
                    mTheRoadblock = mAlertMetalPlate;
                    break;
                case "RubberBand":
                    mTheRoadblock = mAlertRubberBand;
                    break;
                case "WinterLoop":
                    mTheRoadblock = mAlertWinterLoop;
                    break;
                default:
                    break;
            }

            Rect lRoadblockPopupRect = new Rect(291, 30, 105, 105);
            GUI.DrawTexture(lRoadblockPopupRect, mTheRoadblock);

            Rect lMiniGameGroupRect = new Rect(226, 50, 1000, 1000);
            GUI.BeginGroup(lMiniGameGroupRect);

            // Drawn back to front: the full red bar from 65 to 191, then the yellow and green
            // zones over it, then the panel, the space-bar hint and the arrow on top.
            float lYellowStartPos = 65 + mYellowStart;
            float lGreenStartPos = lYellowStartPos + ((mYellowLength - mGreenLength) / 2);

            GUI.DrawTexture(new Rect(65, 248, 126, 15), mRedTexture);
            GUI.DrawTexture(new Rect(lYellowStartPos, 248, mYellowLength, 15), mYellowTexture);
            GUI.DrawTexture(new Rect(lGreenStartPos, 248, mGreenLength, 15), mGreenTexture);
            GUI.DrawTexture(new Rect(50, 230, 156, 90), mRoadblockPanel);
            GUI.DrawTexture(new Rect(63, 278, 130, 36), mRoadblockSpaceBar);
            GUI.DrawTexture(new Rect(mRoadblockArrowPos, 230, 32, 32), mRoadblockArrow);

            GUI.EndGroup();
        }

        if (mIsRoadblockMinigameSuccess)
        {
            // Scales mTheRoadblock's native size by mSuccessCurrentSizePerc while keeping its
            // centre at x 291 plus half the native width and at y 82. At scale 1.3, a 100-wide
            // texture is drawn 130 wide starting at x 276.
            Rect RoadblockPopupRect = new Rect(291 - (mSuccessCurrentSizePerc * mTheRoadblock.width - mTheRoadblock.width) / 2, 82 - mSuccessCurrentSizePerc * mTheRoadblock.height / 2, mSuccessCurrentSizePerc * mTheRoadblock.width, mSuccessCurrentSizePerc * mTheRoadblock.height);
            GUI.DrawTexture(RoadblockPopupRect, mTheRoadblock);
        }

        // Each active pop-up effect is drawn with its own texture; the road runner bonus uses the
        // 1000-point image.
        if(mRRPopUpEffect.IsActive())
        {
            ShowPopup(mRRPopUpEffect, mScore1000);
        }

        if(mCreditsEffect.IsActive())
        {
            ShowPopup(mCreditsEffect, mPowerUpCreditsGUI);
        }
        if(mFuelEffect.IsActive())
        {
            ShowPopup(mFuelEffect, mPowerUpFuelGUI);
        }
        if(mInvincibilityEffect.IsActive())
        {
            ShowPopup(mInvincibilityEffect, mPowerUpInvincibilityGUI);
        }
        if(mMiniCoyoteEffect.IsActive())
        {
            ShowPopup(mMiniCoyoteEffect, mPowerUpMiniCoyoteGUI);
        }
        if(mSpeedBoostEffect.IsActive())
        {
            ShowPopup(mSpeedBoostEffect, mPowerUpSpeedBoostGUI);
        }
        if(mMegaBoostEffect.IsActive())
        {
            ShowPopup(mMegaBoostEffect, mPowerUpMegaBoostGUI);
        }        
    }
    
    /// <summary>
    /// Draws aTexture scaled by the effect, centred at x 344 (the middle of the 688-wide design
    /// space) and at the effect's height, tinted by its alpha. GUI.color is reset to opaque white
    /// afterwards so later GUI draws are not faded.
    /// </summary>
    public void ShowPopup(PopUpAndFadeIn aEffect, Texture aTexture)
    {
        Color lColor = new Color(1,1,1,aEffect.mAlpha);
        GUI.color = lColor;

        float lX = 344 - (aTexture.width * aEffect.mScale / 2);
        float lY = aEffect.mHeight - (aTexture.height * aEffect.mScale / 2);
        float lWidth = (aTexture.width * aEffect.mScale);
        float lHeight = (aTexture.height * aEffect.mScale);
        Rect lRect = new Rect(lX, lY, lWidth, lHeight);
        GUI.DrawTexture(lRect, aTexture );

        Color lColor2 = new Color(1,1,1,1);
        GUI.color = lColor2;
    }
    
    /// <summary>
    /// Starts the 1000-point pop-up above the rocket object, using the same screen-to-GUI height
    /// conversion as PowerUpShow, and turns on the bonus zoom stepping in Update.
    /// </summary>
    public void ShowRRPointBonus()
    {
        Transform lTransform = GameManager.GetInstance().GetCoyoteManager().GetRocketObject().transform;
        Vector2 lCoyotePosScreen = camera.WorldToScreenPoint(lTransform.position + new Vector3(0, 0.8f, 0));
        float lHeight = 375 - lCoyotePosScreen.y;

        mRRPopUpEffect.Activate( lHeight );
        mIsRRPointBonus = true;
    }

    /// <summary>
    /// Advances the roadblock success animation by one frame, one stage per case. The stages are:
    /// grow to 1.3 and swap to the check image, settle to 1, hold 1 s, shrink to 0 and swap to the
    /// 125 or 250 score image, grow to 1.3, settle to 1, hold 1 s, then shrink to 0 and end.
    /// Growing from 1 to 1.3 at 5 per second takes about 0.06 s; shrinking from 1 to 0 at 15 per
    /// second takes about 0.07 s.
    /// </summary>
    private void ProcessRoadblockSuccess()
    {
        switch (mSuccessState)
        {
            case 0:
                if (mSuccessCurrentSizePerc < 1.3f)
                {
                    mSuccessCurrentSizePerc += UI_MAGNIFY_SPEED * Time.deltaTime;
                }
                else
                {
                    mSuccessState++;

                    switch (mTempTagSuccess)
                    {
                        case "Train":
                            mTheRoadblock = mAlertTrainCheck;
                            break;
                        case "Boulder":
                            mTheRoadblock = mAlertBoulderCheck;
                            break;
                        case "MetalPanel":
                            mTheRoadblock = mAlertMetalPlateCheck;
                            break;
                        case "RubberBand":
                            mTheRoadblock = mAlertRubberBandCheck;
                            break;
                        case "WinterLoop":
                            mTheRoadblock = mAlertWinterLoopCheck;
                            break;
                        default:
                            break;
                    }
                }
                break;

            case 1:
                if (mSuccessCurrentSizePerc > 1)
                {
                    mSuccessCurrentSizePerc -= UI_MAGNIFY_SPEED * Time.deltaTime;
                }
                else
                {
                    mSuccessState++;
                    mSuccessStopTime = 0;
                }
                break;

            case 2:
                mSuccessStopTime += Time.deltaTime;
                if (mSuccessStopTime > 1)
                {
                    mSuccessState++;
                }
                break;

            case 3:
                if (mSuccessCurrentSizePerc > 0)
                {
                    mSuccessCurrentSizePerc -= UI_MAGNIFY_SPEED_FAST * Time.deltaTime;
                }
                else
                {
                    mSuccessCurrentSizePerc = 0;
                    mSuccessState++;

                    // mSectionHit from MiniGameEnd chooses the score image. Any other value logs
                    // an error and keeps the previous texture.
                    switch (mSectionHit)
                    {
                        case 1:
                            mTheRoadblock = mScore125;
                            break;
                        case 2:
                            mTheRoadblock = mScore250;
                            break;
                        default:
                            Debug.LogError("invalid trap score");
                            break;
                    }
                }
                break;
            case 4:
                if (mSuccessCurrentSizePerc < 1.3f)
                {
                    mSuccessCurrentSizePerc += UI_MAGNIFY_SPEED_FAST * Time.deltaTime;
                }
                else
                {
                    mSuccessState++;
                }
                break;

            case 5:
                if (mSuccessCurrentSizePerc > 1.0)
                {
                    mSuccessCurrentSizePerc -= UI_MAGNIFY_SPEED * Time.deltaTime;
                }
                else
                {
                    mSuccessState++;
                    mSuccessStopTime = 0;
                }
                break;

            case 6:
                mSuccessStopTime += Time.deltaTime;
                if (mSuccessStopTime > 1)
                {
                    mSuccessState++;
                }
                break;

            case 7:
                if (mSuccessCurrentSizePerc > 0)
                {
                    mSuccessCurrentSizePerc -= UI_MAGNIFY_SPEED_FAST * Time.deltaTime;
                }
                else
                {
                    mSuccessCurrentSizePerc = 0;
                    // Clearing the flag stops Update from calling this method and OnGUI from
                    // drawing the popup.
                    mIsRoadblockMinigameSuccess = false;
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Steps the road runner bonus zoom stage by stage: fast grow to 1.3, settle to 1, hold 0.5 s,
    /// then fast shrink to 0 and clear the flag. The image itself is drawn by ShowPopup from
    /// mRRPopUpEffect; this method only runs the shared stage and size fields.
    /// </summary>
    private void ProcessRRPointBonus()
    {
        switch (mSuccessState)
        {
            case 0:
                if (mSuccessCurrentSizePerc < 1.3f)
                {
                    mSuccessCurrentSizePerc += UI_MAGNIFY_SPEED_FAST * Time.deltaTime;
                }
                else
                {
                    mSuccessState++;
                }
                break;

            case 1:
                if (mSuccessCurrentSizePerc > 1)
                {
                    mSuccessCurrentSizePerc -= UI_MAGNIFY_SPEED * Time.deltaTime;
                }
                else
                {
                    mSuccessState++;
                    mSuccessStopTime = 0;
                }
                break;

            case 2:
                mSuccessStopTime += Time.deltaTime;
                if (mSuccessStopTime > 0.5f)
                {
                    mSuccessState++;
                }
                break;

            case 3:
                if (mSuccessCurrentSizePerc > 0)
                {
                    mSuccessCurrentSizePerc -= UI_MAGNIFY_SPEED_FAST * Time.deltaTime;
                }
                else
                {
                    mSuccessCurrentSizePerc = 0;
                    mIsRRPointBonus = false;
                }
                break;

            default:
                break;
        }
    }
}
