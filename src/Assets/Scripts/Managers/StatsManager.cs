/*
 * Keeps all run and career statistics for the game in static fields, turns gameplay events into
 * score, fuel and money, and saves progression and options through PlayerPrefs. Each run begins
 * with Initialize. On its first call it loads saved progression, then CompileData folds the
 * previous attempt's counters into the totals before they are zeroed. During play, Update advances
 * timers, distance and fuel, while event methods such as CreditObtained or RoadblockDodged add
 * points. Upgrade levels index per-level tables in the game properties from GameManager, both for
 * effects and for costs. Online highscores use two WWW requests: RequestGameKey fetches a key that
 * SendScore then puts, with an MD5 hash, into its submission URL.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System;

/// <summary>
/// Being static, this state lasts for the whole application session and is shared by every scene;
/// only the explicit Save methods below write it to PlayerPrefs.
/// </summary>
public static class StatsManager 
{
    public enum BuildLanguage
    {
        ENGLISH,
        FRENCH,
        GERMAN,
        SPANISH,
        ITALIAN,
        PORTUGUESE,
        POLISH,
        ENGLISH_BEST,
    };

    /// <summary>
    /// SaveGameSettings stores these as 0, 1 and 2, in declaration order, and RecoverGameSettings
    /// maps the same codes back.
    /// </summary>
    public enum QualityMode
    {
        LOW,
        MEDIUM,
        HIGH,
    };

    /// <summary>
    /// Appended to the lowercased fields before MD5 hashing in SendScore; unlike the game key, it
    /// is not placed in the URL.
    /// </summary>
    const string HS_CLIENT_DATA_HASH_KEY = "<HS_CLIENT_DATA_HASH_KEY>";
    private static BuildLanguage BUILD_LANGUAGE;
	/// <summary>
	/// Base address for both web requests; RequestGameKey appends /get-key and SendScore appends
	/// /save.
	/// </summary>
	private static string REQUEST_URL = "";
	/// <summary>
	/// Sent as the game parameter in both requests and also included in the score hash.
	/// </summary>
	private static string GAME_IDENTIFIER = "";

	public static bool mHighscoreEnabled = false;

    /// <summary>
    /// Cleared by WinterCutsceneDone; neither SaveGameSettings nor SaveProgression writes it, so it
    /// starts as true at each launch.
    /// </summary>
    private static bool mFirstTimeWinter = true;

    /// <summary>
    /// Set by SendScore when the submitted season score beats the last sent highscore for that
    /// season, and cleared at the start of each SendScore.
    /// </summary>
    public static bool mGotHigherScore = false;

    private static QualityMode mQuality = QualityMode.HIGH;
    private static bool mMusicIsOn = true;
    private static bool mSoundIsOn = true;
    /// <summary>
    /// True until Initialize first runs; ResetGame sets it again so the next Initialize clears the
    /// totals and reloads progression.
    /// </summary>
    private static bool mFirstInitialization = true;
    /// <summary>
    /// Guards CompileData so each attempt is added to the totals once; it starts true, so the
    /// CompileData inside the very first Initialize adds nothing.
    /// </summary>
    private static bool mDataCompiled = true;

    /// <summary>
    /// When set, GetEndRaceBonus returns a bonus that shrinks as the attempt count grows.
    /// </summary>
    private static bool mAddEndRaceBonus = false;
    private static bool mSummerFinished = false;

    private static bool mFirstUpgradeScreen = true;


    private static bool mIsWinter = false;
    private static bool mWinterUnlocked = false;
    private static bool mPaintSequenceDone = false;
    public static bool mNeedToGoToUpgrade = false;
    private static string mUserName = "";

    /// <summary>
    /// Written by SetIsFixedFramerate and read back by IsFixedControl.
    /// </summary>
    private static bool mIsWithFixed = false;

	private static bool mIsInstructionShown = false;
	private static bool mIsInstructionWinterShown = false;
	private static bool mIsInstructionFromMainMenu = false;
	private static bool mIsInstructionWinter = false;

    /// <summary>
    /// Runs started; incremented by Initialize and IncreaseAttemptNb, saved with progression, and
    /// used as the divisor of the end-race bonus.
    /// </summary>
    private static int mNbAttempt = 0;
    private static int mTotalScore = 0;
    /// <summary>
    /// Raw points for the current run before the distance multiplier; every scoring event adds to
    /// it and also to one category counter below.
    /// </summary>
    private static int mAttemptScore = 0;

    /// <summary>
    /// Update drains it and clamps it at zero; FuelObtained refills it up to the starting amount.
    /// </summary>
    private static float mFuel = 0.0f;
    private static int mMoney = 0;
    private static float mAttemptDistance = 0.0f;
    private static float mTotalDistance = 0.0f;
    /// <summary>
    /// Starts at 1 each run and grows by one per mTimeMultiplierInterval of scoring play; it scales
    /// the money earned in GetAttemptMoney but not the submitted score.
    /// </summary>
    private static int mTimeMultiplier = 0;
    /// <summary>
    /// Cached by GetDistanceMultiplier, which recomputes it from the distance on every call.
    /// </summary>
    private static int mDistanceMultiplier = 0;
    /// <summary>
    /// Update's accumulators: the first two carry the remainder past each interval, the last two
    /// track run time and career time.
    /// </summary>
    private static float mTimerTimeBonus = 0;
    private static float mTimerTimeMultiplier = 0;
    private static float mTimerAttemptTime = 0;
    private static float mTimerTotalTime = 0;

    /// <summary>
    /// Best season scores kept locally; the Sent pair records what SendScore last submitted, and
    /// SendScore compares new scores against the Sent values.
    /// </summary>
    private static int mHighscoreSummer = 0;
    private static int mHighscoreWinter = 0;
    private static int mHighscoreSummerSent = 0;
    private static int mHighscoreWinterSent = 0;

    /// <summary>
    /// Per-category points for the current run; CompileData adds each to the matching Total field.
    /// </summary>
    private static int mCreditsPointsAttempt = 0;
    private static int mTimeBonusPointsAttempt = 0;
    private static int mPowerUpPointsAttempt = 0;
    private static int mRoadrunnerPointsAttempt = 0;
    private static int mObstaclePointsAttempt = 0;
    private static int mRoadblockPointsAttempt = 0;
    
    private static int mCreditsPointsTotal = 0;
    private static int mTimeBonusPointsTotal = 0;
    private static int mPowerUpPointsTotal = 0;
    private static int mRoadrunnerPointsTotal = 0;
    private static int mObstaclePointsTotal = 0;
    private static int mRoadblockPointsTotal = 0;

    /// <summary>
    /// Event counts in Attempt/Total pairs; the Attempt side is zeroed per run, and the Total side
    /// grows in CompileData.
    /// </summary>
    private static int mNbObstacleHitAttempt = 0;
    private static int mNbObstacleHitTotal = 0;
    private static int mNbRoadblockHitAttempt = 0;
    private static int mNbRoadblockHitTotal = 0;
    private static int mNbCreditAttainedAttempt = 0;
    private static int mNbCreditAttainedTotal = 0;
    private static int mNbObstacleDodgedAttempt = 0;
    private static int mNbObstacleDodgedTotal = 0;
    private static int mNbRoadblockDodgedAttempt = 0;
    private static int mNbRoadblockDodgedTotal = 0;
    private static int mNbBarrelOfFuelAttainedAttempt = 0;
    private static int mNbBarrelOfFuelAttainedTotal = 0;
    private static int mNbMiniCoyoteAttainedAttempt = 0;
    private static int mNbMiniCoyoteAttainedTotal = 0;
    private static int mNbInvincibilityAttainedAttempt = 0;
    private static int mNbInvincibilityAttainedTotal = 0;
    private static int mNbSpeedBoostAttainedAttempt = 0;
    private static int mNbSpeedBoostAttainedTotal = 0;
    private static int mNbMegaBoostAttainedAttempt = 0;
    private static int mNbMegaBoostAttainedTotal = 0;

    /// <summary>
    /// Upgrade levels, each an index into a per-level table of the game properties. The cost
    /// getters stop at 10 for devices and at 3 for clothing. Clothing levels 1, 2 and 3 double the
    /// credit, roadblock and obstacle points respectively.
    /// </summary>
    private static int mFuelConsumptionLevel = 0;
    private static int mRemoteLevel = 0;
    private static int mScissorsLevel = 0;
    private static int mRocketLevel = 0;
    private static int mSpringLevel = 0;
    private static int mArmorLevel = 0;
    private static int mAccelerationLevel = 0;
    private static int mClothingLevel = 0;

    /// <summary>
    /// Last hash and URL built by SendScore; the URL can be read through GetURLSendScore.
    /// </summary>
    private static string mHashString = "";
    private static string mURLSendScore = "";
    public static string mDEBUGString = "";
    /// <summary>
    /// Key request started by RequestGameKey; GetGameKey reads it directly, so RequestGameKey must
    /// have been called before GetGameKey or SendScore.
    /// </summary>
    private static WWW mRequestKeyWarner = null;
    /// <summary>
    /// Score submission started by SendScore, polled by IsSendScoreResultReady and read by
    /// GetSendScoreResult.
    /// </summary>
    private static WWW mSendScoreRequest = null;

	public static void SetRequestURL(string aRequestURL)
	{
		REQUEST_URL = aRequestURL;
	}

	public static void SetGameIdentifier(string aGameIdentifier)
	{
		GAME_IDENTIFIER = aGameIdentifier;
	}

    public static void SetFuel(float aValue)
    {
        mFuel = aValue;
    }

    public static void SetIsFixedFramerate(bool aIsFixed)
    {
        mIsWithFixed = aIsFixed;
    }
    public static bool IsFixedControl()
    {
        return mIsWithFixed;
    }

    public static bool IsSummerFinished()
    {
        return mSummerFinished;
    }

    /// <summary>
    /// Clears only the per-attempt fields and flags the next Initialize as a first one.
    /// mDataCompiled turns false so that Initialize's CompileData runs, but with these counters
    /// zeroed it adds nothing to the freshly cleared totals.
    /// </summary>
    public static void ResetGame()
    {
        mFirstInitialization = true;
        mDataCompiled = false;

        mAttemptScore = 0;
        mTimerAttemptTime = 0;
        mAttemptDistance = 0;

        mNbObstacleHitAttempt = 0;
        mNbRoadblockHitAttempt = 0;
        mNbCreditAttainedAttempt = 0;
        mNbObstacleDodgedAttempt = 0;
        mNbRoadblockDodgedAttempt = 0;

        mPowerUpPointsAttempt = 0;
        mRoadrunnerPointsAttempt = 0;
        mObstaclePointsAttempt = 0;
        mRoadblockPointsAttempt = 0;
        mTimeBonusPointsAttempt = 0;
        mCreditsPointsAttempt = 0;
        
        mNbBarrelOfFuelAttainedAttempt = 0;
        mNbSpeedBoostAttainedAttempt = 0;
        mNbMegaBoostAttainedAttempt = 0;
        mNbMiniCoyoteAttainedAttempt = 0;
        mNbInvincibilityAttainedAttempt = 0;

        // mTimeMultiplier restarts at 1 because GetAttemptMoney multiplies by it; a value of 0
        // would make the run earn no money.
        mTimeMultiplier = 1;
        mDistanceMultiplier = 1;
        mTimerTimeBonus = 0;
        mTimerTimeMultiplier = 0;
    }

    public static BuildLanguage GetBuildLanguage()
    {
        return BUILD_LANGUAGE;
    }

    public static void SetGameMode(bool aIsWinter)
    {
        // Chooses which season's highscore fields SendScore compares and updates.
        mIsWinter = aIsWinter;
    }
    public static bool IsWinterMode()
    {
        return mIsWinter;
    }
    public static bool IsFirstTimeWinter()
    {
        return mFirstTimeWinter;
    }

    public static void WinterCutsceneDone()
    {
        mFirstTimeWinter = false;
    }

    public static bool IsPaintSequenceDone()
    {
        return mPaintSequenceDone;
    }
    public static void PaintSequenceDone()
    {
        mPaintSequenceDone = true;
    }

    ////////////////////////////////////////////////
    // OPTION SETTINGS

    public static QualityMode GetQualitySetting()
    {
        return mQuality;
    }
    public static bool GetSoundFXSetting()
    {
        return mSoundIsOn;
    }
    public static bool GetMusicSetting()
    {
        return mMusicIsOn;
    }
    public static int GetEndRaceBonus()
    {
        // Returns 1000000 divided by the attempt count using integer division, so 1 attempt gives
        // 1000000 and 3 give 333333. It returns zero while disabled or before any attempt, which
        // also keeps the division from using zero.
        if (mAddEndRaceBonus == false)
        {
            return 0;
        }
        if (mNbAttempt < 1)
        {
            return 0;
        }
        return 1000000 / mNbAttempt;
    }

    public static void EnableEndGameBonus(bool aEnable)
    {
        mAddEndRaceBonus = aEnable;
    }
    public static bool IsEnableEndGameBonus()
    {
        return mAddEndRaceBonus;
    }

    ////////////////////////////////////////////////

    public static void SetOptionsSettings(QualityMode aQuality, bool aMusicIsOn, bool aSoundIsOn)
    {
        // Stores the three options, switches Unity's quality preset, and persists everything
        // through SaveGameSettings.
        mQuality = aQuality;
        mMusicIsOn = aMusicIsOn;
        mSoundIsOn = aSoundIsOn;

        // LOW, MEDIUM and HIGH map to the Fastest, Good and Fantastic presets, and any other value
        // falls back to Fantastic.
        switch (mQuality)
        {
            case QualityMode.LOW:
                QualitySettings.currentLevel = QualityLevel.Fastest;
                break;
            case QualityMode.MEDIUM:
                QualitySettings.currentLevel = QualityLevel.Good;
                break;
            case QualityMode.HIGH:
                QualitySettings.currentLevel = QualityLevel.Fantastic;
                break;
            default:
                QualitySettings.currentLevel = QualityLevel.Fantastic;
                break;
        }

        // Because of this save, RecoverGameSettings also rewrites PlayerPrefs when it applies the
        // values it loaded.
        SaveGameSettings();
    }

    public static void Initialize()
    {
        // Only on the first call, or after ResetGame, are the career totals zeroed and saved
        // progression loaded; later calls go straight to CompileData.
        if (mFirstInitialization)
        {
            mFirstInitialization = false;
            mTotalScore = 0;
            // RecoverProgression below replaces this with the saved Money value, which reads as 0
            // when no value is stored.
            mMoney = GameManager.GetInstance().GetGameProperties().mMoneyAtStart;
            mFuelConsumptionLevel = 0;
            mRemoteLevel = 0;
            mScissorsLevel = 0;
            mRocketLevel = 0;
            mSpringLevel = 0;
            mArmorLevel = 0;
            mAccelerationLevel = 0;
            mClothingLevel = 0;

            mTotalDistance = 0;
            mTimerTotalTime = 0;

            mNbRoadblockDodgedTotal = 0;
            mNbObstacleDodgedTotal = 0;
            mNbCreditAttainedTotal = 0;
            mNbRoadblockHitTotal = 0;
            mNbObstacleHitTotal = 0;

            mPowerUpPointsTotal = 0;
            mRoadrunnerPointsTotal = 0;
            mObstaclePointsTotal = 0;
            mRoadblockPointsTotal = 0;
            mNbBarrelOfFuelAttainedTotal = 0;
            mNbSpeedBoostAttainedTotal = 0;
            mNbMiniCoyoteAttainedTotal = 0;
            mNbInvincibilityAttainedTotal = 0;
            mNbMegaBoostAttainedTotal = 0;

            mCreditsPointsTotal = 0;
            mNbAttempt = 0;
            mTimeBonusPointsTotal = 0;

            // Runs after the resets, so saved money, upgrade levels, highscores, attempt count and
            // SummerFinished win over the zeros set above.
            RecoverProgression();
        }

        // Folds the previous attempt into the totals before the per-attempt fields are cleared
        // below; clearing them first would lose that attempt.
        CompileData();


        mNbAttempt++;
        // Marks the run now starting as not yet compiled, so the next CompileData adds it exactly
        // once.
        mDataCompiled = false;
        // Each run starts with a full tank, the same value FuelObtained uses as its cap.
        mFuel = GameManager.GetInstance().GetGameProperties().mFuelAtStart;
        mAttemptScore = 0;
        mTimerAttemptTime = 0;
        mAttemptDistance = 0;

        mNbObstacleHitAttempt = 0;
        mNbRoadblockHitAttempt = 0;
        mNbCreditAttainedAttempt = 0;
        mNbObstacleDodgedAttempt = 0;
        mNbRoadblockDodgedAttempt = 0;

        mPowerUpPointsAttempt = 0;
        mRoadrunnerPointsAttempt = 0;
        mObstaclePointsAttempt = 0;
        mRoadblockPointsAttempt = 0;
        mTimeBonusPointsAttempt = 0;
        mCreditsPointsAttempt = 0;

        mNbBarrelOfFuelAttainedAttempt = 0;
        mNbSpeedBoostAttainedAttempt = 0;
        mNbMegaBoostAttainedAttempt = 0;
        mNbMiniCoyoteAttainedAttempt = 0;
        mNbInvincibilityAttainedAttempt = 0;

        mTimeMultiplier = 1;
        mDistanceMultiplier = 1;
        mTimerTimeBonus = 0;
        mTimerTimeMultiplier = 0;
    }

    ////////////////////////////////////////////////
    // FIRST TIME UPGRADE SCREEN

    public static bool IsFirstTimeInUpgradeScreen()
    {
        return mFirstUpgradeScreen;
    }
    public static void FirstTimeUpgradeScreen()
    {
        mFirstUpgradeScreen = false;
    }

    ////////////////////////////////////////////////
    // MD5 hash for HighScore

    public static string MD5Encryption(string aStrToEncrypt)
    {
        // Returns the MD5 digest of the UTF-8 bytes as lowercase hex. Each byte becomes two
        // digits, for example 0x0A gives "0a", so the 16 digest bytes yield 32 characters.
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(aStrToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hashed bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');

    }

    public static void SendScore()
    {
        // Builds the season score, updates the local and sent highscores when the score beats the
        // last sent one, then starts the submission request. The game key must already be
        // available through GetGameKey, or an empty key is used.
        mGotHigherScore = false;
        int mFinalScore = GetMultipliedAttemptScore();

        if (IsWinterMode())
        {
            // Winter compares the plain multiplied score, with no end-race bonus, against the last
            // sent winter highscore.
            if (mFinalScore > GetWinterHighscoreSent())
            {
                mGotHigherScore = true;
                mHighscoreWinter = mFinalScore;
                mHighscoreWinterSent = mFinalScore;
            }
            // The submitted value is this run's season score plus the other season's stored
            // highscore. For example, a winter score of 5000 with a summer highscore of 12000
            // sends 17000.
            mFinalScore += GetSummerHighscore();
        }
        else
        {
            // The summer score includes the end-race bonus before the comparison, matching
            // SetSummerHighscore.
            mFinalScore += GetEndRaceBonus();
            if (mFinalScore > GetSummerHighscoreSent())
            {
                mGotHigherScore = true;
                mHighscoreSummer = mFinalScore;
                mHighscoreSummerSent = mFinalScore;
            }

            mFinalScore += GetWinterHighscore();
        }

        // The hash input joins key, game identifier, user name, the score's decimal digits and
        // "000"; ToLower affects only the text parts, and the hash key is appended afterwards.
        string mHashStringFirst = GetGameKey() + GAME_IDENTIFIER + mUserName + mFinalScore + "000";
        mHashStringFirst = mHashStringFirst.ToLower();

        mHashString = MD5Encryption(mHashStringFirst + HS_CLIENT_DATA_HASH_KEY);

        // level, opt1 and opt2 are fixed at 0. The user name goes into the hash but not into the
        // URL, and the game key appears both in the URL and in the hash input.
        mURLSendScore = REQUEST_URL + "/save?game=" + GAME_IDENTIFIER + "&score=" + mFinalScore + "&level=0&opt1=0&opt2=0&k=" + GetGameKey() + "&h=" + mHashString;

        // Starts the request and returns at once; the outcome is read later through
        // IsSendScoreResultReady and GetSendScoreResult.
        mSendScoreRequest = new WWW(mURLSendScore);
    }

    public static string GetURLSendScore()
    {
        return mURLSendScore;
    }

    public static void RequestUserName()
    {
        // Calls the hosting page's GetUserName JavaScript function through
        // Application.ExternalCall and returns immediately; nothing here waits for a name, which
        // SetUserName stores.
        Application.ExternalCall("GetUserName");
    }

    public static void SaveGameSettings()
    {
        // Quality is written as 0 to 2 and each flag as 1 or 0, under the same keys and codes that
        // RecoverGameSettings reads back; the two methods must stay in step.
        switch (GetQualitySetting())
        {
            case QualityMode.LOW:
                PlayerPrefs.SetInt("Quality Setting", 0);
                break;
            case QualityMode.MEDIUM:
                PlayerPrefs.SetInt("Quality Setting", 1);
                break;
            case QualityMode.HIGH:
                PlayerPrefs.SetInt("Quality Setting", 2);
                break;
        }


        if (GetMusicSetting())
        {
            PlayerPrefs.SetInt("Music Setting", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Music Setting", 0);
        }

        if (GetSoundFXSetting())
        {
            PlayerPrefs.SetInt("Sound Setting", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Sound Setting", 0);
        }

        if (IsWinterUnlocked())
        {
            PlayerPrefs.SetInt("Winter Unlocked", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Winter Unlocked", 0);
        }


		if (mIsInstructionShown)
		{
			PlayerPrefs.SetInt("Instructions Shown", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Instructions Shown", 0);
		}

		if (mIsInstructionWinterShown)
		{
			PlayerPrefs.SetInt("Instructions Winter Shown", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Instructions Winter Shown", 0);
		}

		if (mIsInstructionWinterShown)
		{
			PlayerPrefs.SetInt("Instructions Winter Shown", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Instructions Winter Shown", 0);
		}

        if (mFirstUpgradeScreen)
        {
            PlayerPrefs.SetInt("First Upgrade Screen", 1);
        }
        else
        {
            PlayerPrefs.SetInt("First Upgrade Screen", 0);
        }
    }


    public static void ResetProgression()
    {
        // Zeros every progression key and then reloads, so the in-memory fields match the cleared
        // store; settings keys such as Quality Setting are left as they are.
        PlayerPrefs.SetInt("Money", 0);
        PlayerPrefs.SetInt("FuelConsumptionLevel", 0);
        PlayerPrefs.SetInt("RemoteLevel", 0);
        PlayerPrefs.SetInt("ScissorsLevel", 0);
        PlayerPrefs.SetInt("RocketLevel", 0);
        PlayerPrefs.SetInt("SpringLevel", 0);
        PlayerPrefs.SetInt("ArmorLevel", 0);
        PlayerPrefs.SetInt("AccelerationLevel", 0);
        PlayerPrefs.SetInt("ClothingLevel", 0);
        PlayerPrefs.SetInt("HighscoreSummer", 0);
        PlayerPrefs.SetInt("HighscoreWinter", 0);
        PlayerPrefs.SetInt("HighscoreSummerSent", 0);
        PlayerPrefs.SetInt("HighscoreWinterSent", 0);
        PlayerPrefs.SetInt("NbAttempt", 0);
        PlayerPrefs.SetInt("SummerFinished", 0);
        RecoverProgression();
    }
    public static void SaveProgression()
    {
        // Writes money, upgrade levels, both highscore pairs, the attempt count and
        // SummerFinished; the career totals built by CompileData other than money are not saved.
        PlayerPrefs.SetInt("Money", mMoney);
        PlayerPrefs.SetInt("FuelConsumptionLevel", mFuelConsumptionLevel);
        PlayerPrefs.SetInt("RemoteLevel", mRemoteLevel);
        PlayerPrefs.SetInt("ScissorsLevel", mScissorsLevel);
        PlayerPrefs.SetInt("RocketLevel", mRocketLevel);
        PlayerPrefs.SetInt("SpringLevel", mSpringLevel);
        PlayerPrefs.SetInt("ArmorLevel", mArmorLevel);
        PlayerPrefs.SetInt("AccelerationLevel", mAccelerationLevel);
        PlayerPrefs.SetInt("ClothingLevel", mClothingLevel);
        PlayerPrefs.SetInt("HighscoreSummer", mHighscoreSummer);
        PlayerPrefs.SetInt("HighscoreWinter", mHighscoreWinter);
        PlayerPrefs.SetInt("HighscoreSummerSent", mHighscoreSummerSent);
        PlayerPrefs.SetInt("HighscoreWinterSent", mHighscoreWinterSent);
        PlayerPrefs.SetInt("NbAttempt", mNbAttempt);
        // Exposes the saved summer highscore through the public mDEBUGString field.
        mDEBUGString = "HighscoreSummer = " + mHighscoreSummer;
        if (mSummerFinished == true)
        {
            PlayerPrefs.SetInt("SummerFinished", 1);
        }
        else
        {
            PlayerPrefs.SetInt("SummerFinished", 0);
        }
    }
    public static void RecoverProgression()
    {
        // Missing keys read as 0, so with nothing stored the player starts with no money, level 0
        // upgrades and no highscores.
        mMoney = PlayerPrefs.GetInt("Money", 0);
        mFuelConsumptionLevel = PlayerPrefs.GetInt("FuelConsumptionLevel", 0);
        mRemoteLevel = PlayerPrefs.GetInt("RemoteLevel", 0);
        mScissorsLevel = PlayerPrefs.GetInt("ScissorsLevel", 0);
        mRocketLevel = PlayerPrefs.GetInt("RocketLevel", 0);
        mSpringLevel = PlayerPrefs.GetInt("SpringLevel", 0);
        mArmorLevel = PlayerPrefs.GetInt("ArmorLevel", 0);
        mAccelerationLevel = PlayerPrefs.GetInt("AccelerationLevel", 0);
        mClothingLevel = PlayerPrefs.GetInt("ClothingLevel", 0);
        mHighscoreSummer = PlayerPrefs.GetInt("HighscoreSummer", 0);
        mHighscoreWinter = PlayerPrefs.GetInt("HighscoreWinter", 0);
        mNbAttempt = PlayerPrefs.GetInt("NbAttempt", 0);
        mHighscoreSummerSent = PlayerPrefs.GetInt("HighscoreSummerSent", 0);
        mHighscoreWinterSent = PlayerPrefs.GetInt("HighscoreWinterSent", 0);

        // The -1 default means a missing key leaves SummerFinished false; only a stored 1 sets it.
        if (PlayerPrefs.GetInt("SummerFinished", -1) == 1)
        {
            mSummerFinished = true;
        }
        else
        {
            mSummerFinished = false;
        }
    }

    public static void RecoverGameSettings()
    {
        // -1 marks a missing key. If any of the seven keys is absent, the current in-memory values
        // are written out instead of loading, so a first launch creates all of them.
        if (PlayerPrefs.GetInt("Music Setting", -1) == -1 || PlayerPrefs.GetInt("Quality Setting", -1) == -1 || PlayerPrefs.GetInt("Sound Setting", -1) == -1 || PlayerPrefs.GetInt("Winter Unlocked", -1) == -1 || PlayerPrefs.GetInt("Instructions Shown", -1) == -1
            || PlayerPrefs.GetInt("Instructions Winter Shown", -1) == -1 || PlayerPrefs.GetInt("First Upgrade Screen", -1) == -1)
        {
            SaveGameSettings();
        }
        else
        {
            StatsManager.QualityMode quality;
            // Unknown codes fall back to HIGH, matching the default branch in SetOptionsSettings.
            switch (PlayerPrefs.GetInt("Quality Setting", -1))
            {
                case 0:
                    quality = QualityMode.LOW;
                    break;
                case 1:
                    quality = QualityMode.MEDIUM;
                    break;
                case 2:
                    quality = QualityMode.HIGH;
                    break;
                default:
                    quality = QualityMode.HIGH;
                    break;
            }

            bool music;
            // Only a stored 0 means off; any other stored value counts as on, and the same rule
            // applies to the flags below.
            if (PlayerPrefs.GetInt("Music Setting", -1) == 0)
            {
                music = false;
            }
            else
            {
                music = true;
            }

            bool sound;
            if (PlayerPrefs.GetInt("Sound Setting", -1) == 0)
            {
                sound = false;
            }
            else
            {
                sound = true;
            }

            bool winterUnlocked;
            if (PlayerPrefs.GetInt("Winter Unlocked", -1) == 0)
            {
                winterUnlocked = false;
            }
            else
            {
                winterUnlocked = true;
            }


			// These flags are assigned before SetOptionsSettings because it calls
			// SaveGameSettings, which writes them back. Assigning them later would overwrite the
			// stored values with whatever was in memory at that moment.
			if (PlayerPrefs.GetInt("Instructions Shown", -1) == 0)
			{
				mIsInstructionShown = false;
			}
			else
			{
				mIsInstructionShown = true;
			}


			if (PlayerPrefs.GetInt("Instructions Winter Shown", -1) == 0)
			{
				mIsInstructionWinterShown = false;
			}
			else
			{
				mIsInstructionWinterShown = true;
			}


            if (PlayerPrefs.GetInt("First Upgrade Screen", -1) == 0)
            {
                mFirstUpgradeScreen = false;
            }
            else
            {
                mFirstUpgradeScreen = true;
            }

            SetOptionsSettings(quality, music, sound);
            // SetOptionsSettings has just saved Winter Unlocked from the in-memory flag.
            // UnlockWinter sets that flag and saves again, so a stored 1 survives.
            if (winterUnlocked)
            {
                UnlockWinter();
            }
        }
    }

    public static string GetUserName()
    {
        return mUserName;
    }
    public static void SetUserName(string aUserName)
    {
        mUserName = aUserName;
    }

    public static void SummerFinished()
    {
        mSummerFinished = true;
    }

    public static void RequestGameKey()
    {
		// Starts the request without waiting; IsGameKeyReady reports when it is done, and
		// GetGameKey parses the reply.
		string mURLKeyRequest = REQUEST_URL + "/get-key?game=" + GAME_IDENTIFIER;
		mRequestKeyWarner = new WWW(mURLKeyRequest);
    }

    public static bool IsGameKeyReady()
    {
        // Returns false before RequestGameKey has been called, as well as while the request is
        // still running.
        return ((mRequestKeyWarner != null) && (mRequestKeyWarner.isDone));
    }

    public static bool IsSendScoreResultReady()
    {
        return ((mSendScoreRequest != null) && (mSendScoreRequest.isDone));
    }

    public static string GetSendScoreResult()
    {
        // Returns "" before SendScore has run or while its request is still in flight.
        if (mSendScoreRequest == null)
        {
            return "";
        }
        if (mSendScoreRequest.isDone)
        {
            // mSendScoreRequest is only set after SendScore has read mRequestKeyWarner through
            // GetGameKey, so by this point it is non-null.
            if (mRequestKeyWarner.isDone)
            {
                string[] mElements;
                // Returns the text after the first '=' up to the next one. For example,
                // "result=ok" gives "ok" and "a=b=c" gives "b"; a reply with no '=' is returned
                // whole.
                mElements = mSendScoreRequest.data.Split('=');
                if (mElements.Length > 1)
                {
                    return mElements[1];
                }
                else return mSendScoreRequest.data;
            }
            else return mSendScoreRequest.data;
        }
        else return "";
    }

    public static string GetGameKey()
    {
        // Returns "" while the key request is pending. The reply must split on '=' into at least
        // three parts with the middle one exactly "success&key". For example,
        // "status=success&key=abc" gives "abc"; any other shape gives "".
        if (mRequestKeyWarner.isDone)
        {
            string[] mElements;
            mElements = mRequestKeyWarner.data.Split('=');
            if (mElements.Length > 2)
            {
                if (mElements[1].CompareTo("success&key") == 0)
                {
                    return mElements[2];
                }
                else
                {
                    return "";
                }
            }
            else return "";
        }
        else return "";
    }

    public static void IncreaseAttemptNb()
    {
        // Initialize already increments the count for every run, so this adds one attempt on top
        // of that.
        mNbAttempt++;
    }

    public static void AddMoney(int aMoney)
    {
        mMoney += aMoney;
    }

    public static void CompileData()
    {
        // Adds each per-attempt counter to its total and the attempt's money to mMoney. A second
        // call logs and does nothing until Initialize marks a new attempt as uncompiled.
        if (mDataCompiled == false)
        {
            mDataCompiled = true;
            // Money comes from the raw score times the time multiplier, divided by 5 with
            // truncation. For example, 1234 points at multiplier 3 give 740.
            mMoney += GetAttemptMoney();
            mTotalScore += mAttemptScore;
            mTotalDistance += mAttemptDistance;

            mNbObstacleHitTotal += mNbObstacleHitAttempt;
            mNbRoadblockHitTotal += mNbRoadblockHitAttempt;
            mNbCreditAttainedTotal += mNbCreditAttainedAttempt;
            mNbObstacleDodgedTotal += mNbObstacleDodgedAttempt;
            mNbRoadblockDodgedTotal += mNbRoadblockDodgedAttempt;

            mTimerTotalTime += mTimerAttemptTime;

            mPowerUpPointsTotal += mPowerUpPointsAttempt;
            mRoadrunnerPointsTotal += mRoadrunnerPointsAttempt;
            mObstaclePointsTotal += mObstaclePointsAttempt;
            mRoadblockPointsTotal += mRoadblockPointsAttempt;
            mTimeBonusPointsTotal += mTimeBonusPointsAttempt;
            mCreditsPointsTotal += mCreditsPointsAttempt;
            
            mNbBarrelOfFuelAttainedTotal += mNbBarrelOfFuelAttainedAttempt;
            mNbSpeedBoostAttainedTotal += mNbSpeedBoostAttainedAttempt;
            mNbMiniCoyoteAttainedTotal += mNbMiniCoyoteAttainedAttempt;
            mNbInvincibilityAttainedTotal += mNbInvincibilityAttainedAttempt;
            mNbMegaBoostAttainedTotal += mNbMegaBoostAttainedAttempt;
            
        }
        else
        {
            Debug.Log("Data already compiled");
        }
    }

    public static void Update(float aDeltaTime, float aCurrentSpeed)
    {
        // Outside MAIN_GAME nothing advances, so timers, distance and fuel stay frozen in every
        // other state.
        GameState mGameState = GameManager.GetInstance().GetGameState();
        if (mGameState != GameState.MAIN_GAME)
        {
            return;
        }

        float mTimerBonusInterval = GameManager.GetInstance().GetGameProperties().mTimeBonusInterval;
        float mTimerMultiplierInterval = GameManager.GetInstance().GetGameProperties().mTimeMultiplierInterval;
        // All timers advance every MAIN_GAME frame, even when the scoring gate below is closed;
        // the bonus timers can then build up and pay out once the gate reopens.
        mTimerTimeBonus += aDeltaTime;
        mTimerTimeMultiplier += aDeltaTime;
        mTimerAttemptTime += aDeltaTime;
        // Distance integrates the speed passed in by the caller, while the gate below checks the
        // road manager's current speed instead.
        mAttemptDistance += aCurrentSpeed * aDeltaTime;

        // Time bonuses and the time multiplier are earned only while moving at speed 1 or more,
        // holding at least 1 fuel, or invincible.
        if (GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() >= 1.0f || mFuel >= 1.0f || GameManager.GetInstance().GetCoyoteManager().IsInvincible())
        {
            if (mTimerTimeBonus >= mTimerBonusInterval)
            {
                // Subtracting the interval keeps the overshoot: with an interval of 1.0 and a
                // timer of 1.3, 0.3 carries toward the next bonus. At most one bonus is granted
                // per call.
                mTimerTimeBonus -= mTimerBonusInterval;
                mAttemptScore += GameManager.GetInstance().GetGameProperties().mTimeBonusPoints;
                mTimeBonusPointsAttempt += GameManager.GetInstance().GetGameProperties().mTimeBonusPoints;
            }

            if (mTimerTimeMultiplier >= mTimerMultiplierInterval)
            {
                mTimerTimeMultiplier -= mTimerMultiplierInterval;
                mTimeMultiplier++;
            }
        }

        if (!GameManager.GetInstance().GetCoyoteManager().IsInvincible())
        {
            // Invincibility stops the drain. Otherwise fuel drops by the per-second rate at the
            // current fuel-consumption level times the frame time.
            mFuel = mFuel - (GetFuelConsumption() * aDeltaTime);
        }

        if (mFuel < 0.0f)
        {
            mFuel = 0.0f;
        }

    }
    public static void RoadrunnerGrabAttempt()
    {
        // The points are added for every grab attempt, not only for successful ones.
        mRoadrunnerPointsAttempt += GameManager.GetInstance().GetGameProperties().mGrabAttemptPoints;
        mAttemptScore += GameManager.GetInstance().GetGameProperties().mGrabAttemptPoints;
    }
    public static void CreditObtained()
    {
        mNbCreditAttainedAttempt++;
        int mCreditsPoints = GameManager.GetInstance().GetGameProperties().mCreditsPoints;

        // Clothing level 1 or higher doubles the credit points, for example 10 becomes 20.
        if (mClothingLevel >= 1)
        {
            mCreditsPoints *= 2;
        }

        mCreditsPointsAttempt += mCreditsPoints;
        mAttemptScore += mCreditsPoints;
    }
    public static void FuelObtained()
    {
        float mMaxFuel = GameManager.GetInstance().GetGameProperties().mFuelAtStart;
        mNbBarrelOfFuelAttainedAttempt++;
        // The refill is a fraction of the starting fuel, capped at that amount. With a start of
        // 100 and a fraction of 0.25, a barrel adds 25, so 90 fuel would become 115 and then be
        // capped at 100.
        float mFuelGiven = mMaxFuel * GameManager.GetInstance().GetGameProperties().mFuelBarrelReplenishPercent;
        mPowerUpPointsAttempt += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;
        mAttemptScore += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;

        mFuel += mFuelGiven;
        if (mFuel > mMaxFuel)
        {
            mFuel = mMaxFuel;
        }
    }
    public static void MiniCoyoteObtained()
    {
        // This and the next three power-up methods grant the same mPowerUpPoints and differ only
        // in which counter they increment.
        mNbMiniCoyoteAttainedAttempt++;
        mPowerUpPointsAttempt += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;
        mAttemptScore += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;

    }
    public static void SpeedBoostObtained()
    {
        mNbSpeedBoostAttainedAttempt++;
        mPowerUpPointsAttempt += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;
        mAttemptScore += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;
    }
    public static void MegaBoostObtained()
    {
        mNbMegaBoostAttainedAttempt++;
        mPowerUpPointsAttempt += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;
        mAttemptScore += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;
    }
    public static void InvincibilityObtained()
    {
        mNbInvincibilityAttainedAttempt++;
        mPowerUpPointsAttempt += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;
        mAttemptScore += GameManager.GetInstance().GetGameProperties().mPowerUpPoints;
    }
    public static void ObstacleDodged()
    {
        mNbObstacleDodgedAttempt++;
        int mObstaclePoints = GameManager.GetInstance().GetGameProperties().mObstacleDodgedPoints;

        // Obstacle points double only from clothing level 3.
        if (mClothingLevel >= 3)
        {
            mObstaclePoints *= 2;
        }

        mObstaclePointsAttempt += mObstaclePoints;
        mAttemptScore += mObstaclePoints;
    }
    public static void RoadblockDodged(GameObject aRoadblock, bool aOnGreen)
    {
        if (aRoadblock == null)
        {
            Debug.Log("THIS SHOULD NOT HAPPEN - StatsManager.RoadblockDodged() - Roadblock is null");
            return;
        }
        mNbRoadblockDodgedAttempt++;
        // The tag picks which device's fuel cost applies, read at that device's current upgrade
        // level; a roadblock with none of these tags costs no fuel. Nothing clamps fuel here, so
        // Update's check on its next MAIN_GAME frame brings a negative value back to zero.
        if (aRoadblock.CompareTag("Boulder"))
        {
            mFuel -= GetROCKETConsumption();
        }
        if (aRoadblock.CompareTag("Train"))
        {
            mFuel -= GetSPRINGConsumption();
        }
        if (aRoadblock.CompareTag("MetalPanel"))
        {
            mFuel -= GetREMOTEConsumption();
        }
        if (aRoadblock.CompareTag("RubberBand"))
        {
            mFuel -= GetSCISSORSConsumption();
        }

        int mRoadblockPoints = GameManager.GetInstance().GetGameProperties().mRoadblockPassedPoints;

        // Clothing level 2 or higher doubles the points, then passing while not on green halves
        // them with truncation. For example, 25 with clothing 2 off green goes to 50 and then back
        // to 25, while 25 without clothing off green gives 12.
        if (mClothingLevel >= 2)
        {
            mRoadblockPoints *= 2;
        }
        if (!aOnGreen)
        {
            mRoadblockPoints /= 2;
        }

        mRoadblockPointsAttempt += mRoadblockPoints;
        mAttemptScore += mRoadblockPoints;
    }
    public static void ObstacleHit()
    {
        mNbObstacleHitAttempt++;
        // The fuel lost on a hit comes from the table at the current armor level; RoadblockHit
        // below uses the roadblock table the same way.
        mFuel = mFuel - GetObstaclesHitFuelConsumption();
    }
    public static void RoadblockHit()
    {
        mNbRoadblockHitAttempt++;
        mFuel = mFuel - GetRoadblockHitFuelConsumption();
    }

    public static bool IsWinterUnlocked()
    {
        return mWinterUnlocked;
    }
    public static void UnlockWinter()
    {
        // Persists at once through SaveGameSettings, so the unlock survives a restart even without
        // SaveProgression.
        mWinterUnlocked = true;
        SaveGameSettings();
    }


    public static void SetSummerHighscore()
    {
        // Overwrites the stored value without comparing it. Like SendScore's summer path, it
        // includes the end-race bonus, which SetWinterHighscore leaves out.
        mHighscoreSummer = GetMultipliedAttemptScore() + GetEndRaceBonus();
    }

    public static void SetWinterHighscore()
    {
        mHighscoreWinter = GetMultipliedAttemptScore();
    }

    ////////////////////////////////////////////////
    // GETTERS
    ////////////////////////////////////////////////

    // misc

    public static int GetNumberOfAttempt()
    {
        return mNbAttempt;
    }

    public static float GetFuel()
    {
        return mFuel;
    }
    public static int GetMoney()
    {
        return mMoney;
    }
    public static int GetFinalScore()
    {
        // This is the distance-multiplied run score without the end-race bonus that SendScore adds
        // in summer.
        return GetMultipliedAttemptScore();
    }
    public static int GetTotalScore()
    {
        return mTotalScore;
    }
    // Highscores
    public static int GetSummerHighscore()
    {
        return mHighscoreSummer;
    }
    public static int GetWinterHighscore()
    {
        return mHighscoreWinter;
    }
    public static int GetSummerHighscoreSent()
    {
        return mHighscoreSummerSent;
    }
    public static int GetWinterHighscoreSent()
    {
        return mHighscoreWinterSent;
    }

    // Score and multiplier
    public static int GetAttemptScore()
    {
        return mAttemptScore;
    }
    public static int GetMultipliedAttemptScore()
    {
        // For example, 500 raw points at a distance of 450 give 500 × 3 = 1500.
        return mAttemptScore * GetDistanceMultiplier();
    }
    public static float GetAttemptDistance()
    {
        return mAttemptDistance;
    }
    public static float GetTotalDistance()
    {
        return mTotalDistance;
    }
    public static int GetDistanceMultiplier()
    {
        // Adds one multiplier step per full 200 distance units, truncating the float first: 450.7
        // gives 450 / 200 + 1 = 3. It also refreshes the cached mDistanceMultiplier as a side
        // effect.
        mDistanceMultiplier = (((int)mAttemptDistance) / 200) + 1;
        return mDistanceMultiplier;
    }
    public static int GetTimeMultiplier()
    {
        return mTimeMultiplier;
    }
    public static int GetAttemptMoney()
    {
        // Uses the raw attempt score, not the distance-multiplied one, with integer division by 5.
        return (mAttemptScore * mTimeMultiplier) / 5;
    }
    public static float GetAttemptTime()
    {
        return mTimerAttemptTime;
    }
    public static float GetTotalTime()
    {
        return mTimerTotalTime;
    }

    // Number
    public static int GetAttemptNumberObstacleDodged()
    {
        return mNbObstacleDodgedAttempt;
    }
    public static int GetAttemptNumberRoadblockDodged()
    {
        return mNbRoadblockDodgedAttempt;
    }
    public static int GetAttemptNumberCreditAttained()
    {
        return mNbCreditAttainedAttempt;
    }
    public static int GetAttemptNumberObstacleHit()
    {
        return mNbObstacleHitAttempt;
    }
    public static int GetAttemptNumberRoadblockHit()
    {
        return mNbRoadblockHitAttempt;
    }

    public static int GetTotalNumberObstacleDodged()
    {
        return mNbObstacleDodgedTotal;
    }
    public static int GetTotalNumberRoadblockDodged()
    {
        return mNbRoadblockDodgedTotal;
    }
    public static int GetTotalNumberCreditAttained()
    {
        return mNbCreditAttainedTotal;
    }
    public static int GetTotalNumberObstacleHit()
    {
        return mNbObstacleHitTotal;
    }
    public static int GetTotalNumberRoadblockHit()
    {
        return mNbRoadblockHitTotal;
    }

    //Points
    public static int GetAttemptCreditsPoints()
    {
        return mCreditsPointsAttempt;
    }
    public static int GetAttemptObstaclePoints()
    {
        return mObstaclePointsAttempt;
    }
    public static int GetAttemptRoadrunnerPoints()
    {
        return mRoadrunnerPointsAttempt;
    }
    public static int GetAttemptRoadblockPoints()
    {
        return mRoadblockPointsAttempt;
    }
    public static int GetAttemptPowerUpPoints()
    {
        return mPowerUpPointsAttempt;
    }
    public static int GetAttemptTimeBonusPoints()
    {
        return mTimeBonusPointsAttempt;
    }

    public static int GetTotalObstaclePoints()
    {
        return mObstaclePointsTotal;
    }
    public static int GetTotalRoadrunnerPoints()
    {
        return mRoadrunnerPointsTotal;
    }
    public static int GetTotalRoadblockPoints()
    {
        return mRoadblockPointsTotal;
    }
    public static int GetTotalPowerUpPoints()
    {
        return mPowerUpPointsTotal;
    }
    public static int GetTotalTimeBonusPoints()
    {
        return mTimeBonusPointsTotal;
    }
    public static int GetTotalCreditsPoints()
    {
        return mCreditsPointsTotal;
    }

    // Upgrades levels
    public static int GetFuelConsumptionLevel()
    {
        return mFuelConsumptionLevel;
    }
    public static int GetRemoteLevel()
    {
        return mRemoteLevel;
    }
    public static int GetScissorsLevel()
    {
        return mScissorsLevel;
    }
    public static int GetRocketLevel()
    {
        return mRocketLevel;
    }
    public static int GetSpringLevel()
    {
        return mSpringLevel;
    }
    public static int GetArmorLevel()
    {
        return mArmorLevel;
    }
    public static int GetAccelerationLevel()
    {
        return mAccelerationLevel;
    }
    public static int GetClothingLevel()
    {
        return mClothingLevel;
    }

    // Upgrades values
    public static float GetMaxSpeedUpgrade()
    {
        // The getters without a parameter index each property table with the stored level, so that
        // level must stay within the table's length.
        return GameManager.GetInstance().GetGameProperties().mMaxSpeedUpgrade[mAccelerationLevel];
    }
    public static int GetFuelConsumption()
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionPerSecond[mFuelConsumptionLevel];
    }
    public static int GetREMOTEConsumption()
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionOfRemoteDevice[mRemoteLevel];
    }
    public static int GetSCISSORSConsumption()
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionOfScissorsDevice[mScissorsLevel];
    }
    public static int GetROCKETConsumption()
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionOfRocketDevice[mRocketLevel];
    }
    public static int GetSPRINGConsumption()
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionOfSpringDevice[mSpringLevel];
    }
    public static int GetObstaclesHitFuelConsumption()
    {
        return GameManager.GetInstance().GetGameProperties().mObstacleHitFuelConsumption[mArmorLevel];
    }
    public static int GetRoadblockHitFuelConsumption()
    {
        return GameManager.GetInstance().GetGameProperties().mRoadblockHitFuelConsumption[mArmorLevel];
    }
    public static float GetTimeToReachMaxSpeed()
    {
        return GameManager.GetInstance().GetGameProperties().mTimeToReachMaxSpeed[mAccelerationLevel];
    }

    // From acceleration
    public static float GetMaxSpeedUpgrade(int aLevel)
    {
        // The overloads with aLevel read the same tables at the given level instead of the stored
        // one.
        return GameManager.GetInstance().GetGameProperties().mMaxSpeedUpgrade[aLevel];
    }
    // From FuelConsumption
    public static int GetFuelConsumption(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionPerSecond[aLevel];
    }
    public static int GetREMOTEConsumption(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionOfRemoteDevice[aLevel];
    }
    public static int GetSCISSORSConsumption(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionOfScissorsDevice[aLevel];
    }
    public static int GetROCKETConsumption(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionOfRocketDevice[aLevel];
    }
    public static int GetSPRINGConsumption(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionOfSpringDevice[aLevel];
    }
    public static int GetObstaclesHitFuelConsumption(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mObstacleHitFuelConsumption[aLevel];
    }
    public static int GetRoadblockHitFuelConsumption(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mRoadblockHitFuelConsumption[aLevel];
    }
    public static float GetTimeToReachMaxSpeed(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mTimeToReachMaxSpeed[aLevel];
    }

    // Cost of next upgrade
    public static int GetFuelConsumptionUpgradeCost()
    {
        // Costs exist for levels 0 to 9; at level 10 or above this returns 0 instead of indexing
        // the table.
        if (mFuelConsumptionLevel < 10)
        {
            return GameManager.GetInstance().GetGameProperties().mFuelConsumptionUpgradeCost[mFuelConsumptionLevel];
        }
        return 0;
    }
    public static int GetREMOTEConsumptionUpgradeCost()
    {
        if (mRemoteLevel < 10)
        {
            return GameManager.GetInstance().GetGameProperties().mRemoteDeviceUpgradeCost[mRemoteLevel];
        }
        return 0;
    }
    public static int GetSCISSORSConsumptionUpgradeCost()
    {
        if (mScissorsLevel < 10)
        {
            return GameManager.GetInstance().GetGameProperties().mScissorsDeviceUpgradeCost[mScissorsLevel];
        }
        return 0;
    }
    public static int GetROCKETConsumptionUpgradeCost()
    {
        if (mRocketLevel < 10)
        {
            return GameManager.GetInstance().GetGameProperties().mRocketDeviceUpgradeCost[mRocketLevel];
        }
        return 0;
    }
    public static int GetSPRINGConsumptionUpgradeCost()
    {
        if (mSpringLevel < 10)
        {
            return GameManager.GetInstance().GetGameProperties().mSpringDeviceUpgradeCost[mSpringLevel];
        }
        return 0;
    }
    public static int GetArmorUpgradeCost()
    {
        if (mArmorLevel < 10)
        {
            return GameManager.GetInstance().GetGameProperties().mArmorUpgradeCost[mArmorLevel];
        }
        return 0;
    }
    public static int GetAccelerationUpgradeCost()
    {
        if (mAccelerationLevel < 10)
        {
            return GameManager.GetInstance().GetGameProperties().mAccelerationUpgradeCost[mAccelerationLevel];
        }
        return 0;
    }
    public static int GetClothingUpgradeCost()
    {
        // Clothing has only three purchasable levels, so costs stop at index 2, and at level 3 or
        // above this returns 0.
        if (mClothingLevel < 3)
        {
            return GameManager.GetInstance().GetGameProperties().mClothingsUpgradeCost[mClothingLevel];
        }
        return 0;
    }

    // From Cost
    public static int GetFuelConsumptionUpgradeCost(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mFuelConsumptionUpgradeCost[aLevel];
    }
    public static int GetREMOTEConsumptionUpgradeCost(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mRemoteDeviceUpgradeCost[aLevel];
    }
    public static int GetSPRINGConsumptionUpgradeCost(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mSpringDeviceUpgradeCost[aLevel];
    }
    public static int GetSCISSORSConsumptionUpgradeCost(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mScissorsDeviceUpgradeCost[aLevel];
    }
    public static int GetROCKETConsumptionUpgradeCost(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mRocketDeviceUpgradeCost[aLevel];
    }
    public static int GetArmorUpgradeCost(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mArmorUpgradeCost[aLevel];
    }
    public static int GetAccelerationUpgradeCost(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mAccelerationUpgradeCost[aLevel];
    }
    public static int GetClothingUpgradeCost(int aLevel)
    {
        return GameManager.GetInstance().GetGameProperties().mClothingsUpgradeCost[aLevel];
    }

    ////////////////////////////////////////////////
    // How many upgrade can you afford right now?
    public static int GetFuelConsumptionNbLevelAbleToUpgrade()
    {
        // Simulates buying consecutive levels from the current one. With 100 money and next costs
        // of 30, 50 and 40, money goes to 70 and then 20, which counts 2 levels, then to -20,
        // which is not counted. The loop keeps subtracting after money goes negative, so with
        // non-negative costs no further level is counted.
        int mMoneyTmp = mMoney;
        int mLevelTmp = mFuelConsumptionLevel;
        int mCounter = 0;

        for (int i = mLevelTmp; i < 10; i++)
        {
            mMoneyTmp -= GetFuelConsumptionUpgradeCost(i);
            if (mMoneyTmp >= 0)
            {
                mCounter++;
            }
        }

        return mCounter;
    }
    public static int GetREMOTEConsumptionNbLevelAbleToUpgrade()
    {
        int mMoneyTmp = mMoney;
        int mLevelTmp = mRemoteLevel;
        int mCounter = 0;

        for (int i = mLevelTmp; i < 10; i++)
        {
            mMoneyTmp -= GetREMOTEConsumptionUpgradeCost(i);
            if (mMoneyTmp >= 0)
            {
                mCounter++;
            }
        }

        return mCounter;
    }
    public static int GetSCISSORSConsumptionNbLevelAbleToUpgrade()
    {
        int mMoneyTmp = mMoney;
        int mLevelTmp = mScissorsLevel;
        int mCounter = 0;

        for (int i = mLevelTmp; i < 10; i++)
        {
            mMoneyTmp -= GetSCISSORSConsumptionUpgradeCost(i);
            if (mMoneyTmp >= 0)
            {
                mCounter++;
            }
        }
        return mCounter;
    }
    public static int GetROCKETConsumptionNbLevelAbleToUpgrade()
    {
        int mMoneyTmp = mMoney;
        int mLevelTmp = mRocketLevel;
        int mCounter = 0;

        for (int i = mLevelTmp; i < 10; i++)
        {
            mMoneyTmp -= GetROCKETConsumptionUpgradeCost(i);
            if (mMoneyTmp >= 0)
            {
                mCounter++;
            }
        }

        return mCounter;
    }
    public static int GetSPRINGConsumptionNbLevelAbleToUpgrade()
    {
        int mMoneyTmp = mMoney;
        int mLevelTmp = mSpringLevel;
        int mCounter = 0;

        for (int i = mLevelTmp; i < 10; i++)
        {
            mMoneyTmp -= GetSPRINGConsumptionUpgradeCost(i);
            if (mMoneyTmp >= 0)
            {
                mCounter++;
            }
        }

        return mCounter;
    }
    public static int GetArmorNbLevelAbleToUpgrade()
    {
        int mMoneyTmp = mMoney;
        int mLevelTmp = mArmorLevel;
        int mCounter = 0;

        for (int i = mLevelTmp; i < 10; i++)
        {
            mMoneyTmp -= GetArmorUpgradeCost(i);
            if (mMoneyTmp >= 0)
            {
                mCounter++;
            }
        }
        return mCounter;
    }
    public static int GetAccelerationNbLevelAbleToUpgrade()
    {
        int mMoneyTmp = mMoney;
        int mLevelTmp = mAccelerationLevel;
        int mCounter = 0;

        for (int i = mLevelTmp; i < 10; i++)
        {
            mMoneyTmp -= GetAccelerationUpgradeCost(i);
            if (mMoneyTmp >= 0)
            {
                mCounter++;
            }
        }

        return mCounter;
    }
    public static int GetClothingNbLevelAbleToUpgrade()
    {
        int mMoneyTmp = mMoney;
        int mLevelTmp = mClothingLevel;
        int mCounter = 0;

        // Same simulation as the device versions, bounded by the three clothing levels.
        for (int i = mLevelTmp; i < 3; i++)
        {
            mMoneyTmp -= GetClothingUpgradeCost(i);
            if (mMoneyTmp >= 0)
            {
                mCounter++;
            }
        }

        return mCounter;
    }
    ////////////////////////////////////////////////


    // DO the upgrade, directly
    public static void FuelConsumptionLevelUp()
    {
        // Charges the cost for the current level, then moves up one level, so the next call reads
        // the following entry in the cost table.
        if (mMoney >= GetFuelConsumptionUpgradeCost())
        {
            mMoney -= GetFuelConsumptionUpgradeCost();
            mFuelConsumptionLevel++;
        }
    }
    public static void REMOTELevelUp()
    {
        if (mMoney >= GetREMOTEConsumptionUpgradeCost())
        {
            mMoney -= GetREMOTEConsumptionUpgradeCost();
            mRemoteLevel++;
        }
    }
    public static void SCISSORSLevelUp()
    {
        if (mMoney >= GetSCISSORSConsumptionUpgradeCost())
        {
            mMoney -= GetSCISSORSConsumptionUpgradeCost();
            mScissorsLevel++;
        }
    }
    public static void ROCKETLevelUp()
    {
        if (mMoney >= GetROCKETConsumptionUpgradeCost())
        {
            mMoney -= GetROCKETConsumptionUpgradeCost();
            mRocketLevel++;
        }
    }
    public static void SPRINGLevelUp()
    {
        if (mMoney >= GetSPRINGConsumptionUpgradeCost())
        {
            mMoney -= GetSPRINGConsumptionUpgradeCost();
            mSpringLevel++;
        }
    }
    public static void ArmorLevelUp()
    {
        if (mMoney >= GetArmorUpgradeCost())
        {
            mMoney -= GetArmorUpgradeCost();
            mArmorLevel++;
        }
    }
    public static void AccelerationLevelUp()
    {
        if (mMoney >= GetAccelerationUpgradeCost())
        {
            mMoney -= GetAccelerationUpgradeCost();
            mAccelerationLevel++;
        }
    }
    public static void ClothingLevelUp()
    {
        if (mMoney >= GetClothingUpgradeCost())
        {
            mMoney -= GetClothingUpgradeCost();
            mClothingLevel++;
        }
    }

    // Downgrade
    public static void FuelConsumptionLevelDown()
    {
        // Lowers the level first and then refunds the cost of the level just undone. Going from 3
        // to 2 refunds cost[2], exactly what the level-up from 2 had charged.
        if (mFuelConsumptionLevel > 0)
        {
            mFuelConsumptionLevel--;
            mMoney += GetFuelConsumptionUpgradeCost(mFuelConsumptionLevel);
        }
    }
    public static void REMOTELevelDown()
    {
        if (mRemoteLevel > 0)
        {
            mRemoteLevel--;
            mMoney += GetREMOTEConsumptionUpgradeCost(mRemoteLevel);
        }
    }
    public static void SPRINGLevelDown()
    {
        if (mSpringLevel > 0)
        {
            mSpringLevel--;
            mMoney += GetSPRINGConsumptionUpgradeCost(mSpringLevel);
        }
    }
    public static void SCISSORSLevelDown()
    {
        if (mScissorsLevel > 0)
        {
            mScissorsLevel--;
            mMoney += GetSCISSORSConsumptionUpgradeCost(mScissorsLevel);
        }
    }
    public static void ROCKETLevelDown()
    {
        if (mRocketLevel > 0)
        {
            mRocketLevel--;
            mMoney += GetROCKETConsumptionUpgradeCost(mRocketLevel);
        }
    }
    public static void ArmorLevelDown()
    {
        if (mArmorLevel > 0)
        {
            mArmorLevel--;
            mMoney += GetArmorUpgradeCost(mArmorLevel);
        }
    }
    public static void AccelerationLevelDown()
    {
        if (mAccelerationLevel > 0)
        {
            mAccelerationLevel--;
            mMoney += GetAccelerationUpgradeCost(mAccelerationLevel);
        }
    }
    public static void ClothingLevelDown()
    {
        if (mClothingLevel > 0)
        {
            mClothingLevel--;
            mMoney += GetClothingUpgradeCost(mClothingLevel);
        }
    }


    public static bool IsInstructionShown()
	{
		// The shown and winter-shown flags are persisted by SaveGameSettings; the from-main-menu
		// and winter flags below are not saved and last only for the session.
		return mIsInstructionShown;
	}
	
	public static void SetIsInstructionShown(bool aValue)
	{
		mIsInstructionShown = aValue;
	}

	public static bool IsInstructionWinterShown()
	{
		return mIsInstructionWinterShown;
	}
	
	public static void SetIsInstructionWinterShown(bool aValue)
	{
		mIsInstructionWinterShown = aValue;
	}

	public static void SetIsInstructionFromMainMenu(bool aValue)
	{
		mIsInstructionFromMainMenu = aValue;
	}

    public static bool IsInstructionFromMainMenu()
	{
		return mIsInstructionFromMainMenu;
	}

	public static void SetIsInstructionWinter(bool aValue)
	{
		mIsInstructionWinter = aValue;
	}

    public static bool IsInstructionWinter()
	{
		return mIsInstructionWinter;
	}
}
