/*
 * Builds and drives the player's rocket and its coyote rider. It covers a desert mode and a winter
 * mode. The constructor instantiates the rocket prefab and walks its hierarchy once to find the
 * coyote, its mesh, the props and the flame emitters, showing only the upgrade parts the stats
 * allow. Every frame the owner calls Update, which sends work to the desert or the winter loop.
 * Each loop moves past road limit nodes, steers inside the road edges worked out from those nodes,
 * moves the animation state machine along, and runs the out-of-fuel death sequence that ends by
 * loading the results level. Limit nodes must be fed through AddLimitNode before Update runs,
 * because every loop reads the second node. Other systems call the public Play and Set methods to
 * start one-shot reactions, and the loops later return these to idle or to running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plain class, not a MonoBehaviour, so Unity never calls its Update itself: the owner must call
/// Update with a frame delta, and all state lives in the fields below.
/// </summary>
public class CoyoteManager
{
    #region Attributes

    /// <summary>
    /// Animation states stored in mCoyoteAnimation. The COYOTE_ values are used in desert mode and
    /// the WINTER_ values in winter mode. The loop switches handle only some states, mostly by
    /// going back to idle or running once the matching clip stops playing. Any other state stays as
    /// set until a Play method replaces it.
    /// </summary>
    public enum CoyoteAnimation
    {
        COYOTE_IDLE,
        COYOTE_LEAN_LEFT,
        COYOTE_LEAN_RIGHT,
        COYOTE_ROADBLOCK_REMOTE,
        COYOTE_HIT_LEFT,
        COYOTE_WATCH_SIDE,
        COYOTE_HIT_CENTER,
        COYOTE_EXPLODE01,
        COYOTE_EXPLODE02,
        COYOTE_RUBBERBAND,
        COYOTE_BOULDER,
        COYOTE_TRAIN,
        COYOTE_ALMOST_CATCH,
        COYOTE_SPRING,
        COYOTE_SPRING_END,
        COYOTE_WALL_END,
        WINTER_RUN,
        WINTER_START,
        WINTER_HIT,
        WINTER_ICE_LOOP,
        WINTER_DEATH,
        WINTER_TRY_TO_CATCH,
        WINTER_FALL_LOOP,
        WINTER_ARABESQUE
    }

    #region Public Variables
    #endregion



    #region Private Variables

    /// <summary>
    /// When false, Update returns at once, so neither steering nor the death sequence runs.
    /// </summary>
    bool mActive;
    /// <summary>
    /// Set by SetControl. When false, both steering methods return before reading input, so lateral
    /// speed, tilt and sand detection freeze.
    /// </summary>
    bool mControllable;

    GameObject mInstaWinter;
    GameObject mRocket;
    /// <summary>
    /// Root that carries the Animation component. It is found by the "Coyote" tag during the
    /// hierarchy walk, and the constructor already plays clips on it.
    /// </summary>
    GameObject mCoyote;
    /// <summary>
    /// Its renderer is hidden while the explosion plays, its three materials get the smoked
    /// texture, and it is shown again for the second explosion clip.
    /// </summary>
    GameObject mCoyoteMesh;
    /// <summary>
    /// Only visible while the roadblock remote clip plays. It is hidden again when that clip ends
    /// or in the idle state.
    /// </summary>
    GameObject mDetonator;
    GameObject mGoggles;
    GameObject mScissors;
    GameObject mScissorsMesh;
    /// <summary>
    /// Repositioned every desert frame under the rocket at a fixed small height, so it stays on the
    /// ground during jumps and bounces.
    /// </summary>
    GameObject mShadow;
    GameObject mHandles;
    
    //Stored wreck prefab for runtime use
    GameObject mWreckPrefab;
    //Stored wreck for runtime use
    GameObject mWreck1;
    //Stored wreck for runtime use
    GameObject mWreck2;
    //Stored wreck for runtime use
    GameObject mWreck3;

    /// <summary>
    /// The FPS camera from GameManager, switched on when either death sequence starts.
    /// </summary>
    Camera mDeathCamera;
    GameObject mPlanePhysic;

    /// <summary>
    /// Five colour stops from flame core to tail, with alpha falling along the way.
    /// RocketFXManagement blends each stop with the matching mPlasmaColor stop by speed, so both
    /// arrays must keep the same five entries.
    /// </summary>
    Color[] mNormalColor;
    Color[] mPlasmaColor;

    /// <summary>
    /// The main flame. It is the only one whose RocketFXManagement call sets mGameStart, and it is
    /// updated last each frame.
    /// </summary>
    GameObject mFireFxMain;

    /// <summary>
    /// Side flame pairs. The desert loop updates each pair only from a given acceleration upgrade
    /// level, and entries stay null if the prefab lacks that child.
    /// </summary>
    GameObject mFireFxLeft01;
    GameObject mFireFxLeft02;
    GameObject mFireFxLeft03;
    GameObject mFireFxLeft04;

    GameObject mFireFxRight01;
    GameObject mFireFxRight02;
    GameObject mFireFxRight03;
    GameObject mFireFxRight04;

    GameObject mSpotLeft;
    GameObject mSpotRight;

    /// <summary>
    /// One-shot guards for the winter intro skate sounds. Each is set when Winter_Run passes its
    /// half-second mark so that sound plays once.
    /// </summary>
    bool mSkateSoundIntro01 = false;
    bool mSkateSoundIntro02 = false;
    bool mSkateSoundIntro03 = false;
    bool mSkateSoundIntro04 = false;
    bool mSkateSoundIntro05 = false;
    bool mSkateSoundIntro06 = false;

    /// <summary>
    /// Lateral (x) speed of the rocket in world units per second, separate from the road speed kept
    /// by the road manager.
    /// </summary>
    float mCurrentSpeed;
    float mAccel;
    /// <summary>
    /// Multiplier applied to mCurrentSpeed once per frame with no steering input, so the decay rate
    /// depends on the frame rate.
    /// </summary>
    float mFriction;

    /// <summary>
    /// Lateral speed cap at full road speed. The steering methods scale it by the current speed
    /// fraction.
    /// </summary>
    float mMaxTurnSpeed;

    /// <summary>
    /// True while the rocket is outside the road half width in desert steering. Exposed by
    /// IsOnSand.
    /// </summary>
    bool mOnSand;

    /// <summary>
    /// Set once the explosion at the end of a desert run has fired. It starts mAttemptEndTimer,
    /// which drives the rest of the end sequence.
    /// </summary>
    bool mAttemptEnd;
    float mAttemptEndTimer;

    /// <summary>
    /// Half widths and sand lane width from GameProperties. Steering mixes them into the current
    /// edge distance from the path centre.
    /// </summary>
    float mRoadHalfWidth;
    float mThreeLaneHalfWidth;
    float mSandLaneWidth;
    /// <summary>
    /// Sand dust effect instance. It is created when the rocket enters sand and destroyed when it
    /// leaves, so at most one exists.
    /// </summary>
    GameObject mSandFX;

    /// <summary>
    /// Reset at the start of each desert steering call. Set when tilt should ease back toward zero:
    /// no input, an edge hit, or tilt still on the opposite side.
    /// </summary>
    bool mRotationComeback;
    float mRotationComebackSpeed;

    float mRotationSpeed;
    float mMaxRotation;
    /// <summary>
    /// Current tilt in degrees. Positive means leaning left and negative leaning right, and
    /// steering keeps it within plus or minus mMaxRotation.
    /// </summary>
    float mRotation;

    /// <summary>
    /// When true, running out of fuel does not start either death sequence.
    /// </summary>
    bool mIsInvincible;
    /// <summary>
    /// Guards the one-time setup at the start of the desert explosion.
    /// </summary>
    bool mIsExploding;
    /// <summary>
    /// Set when Coyote_Explode01 has finished, so the mesh hiding and texture swap happen once.
    /// </summary>
    bool mIsExplode01;

    /// <summary>
    /// False until the main flame has been updated once. Until then, each flame processed also has
    /// its emitter enabled.
    /// </summary>
    bool mGameStart;
    /// <summary>
    /// True for the frame when steering clamped the rocket at an edge while input pushed into it or
    /// there was no input.
    /// </summary>
    bool mIsOnLimit;

    /// <summary>
    /// Guards the remote activation sound so it plays once per roadblock clip. PlayRoadblockRemote
    /// resets it.
    /// </summary>
    bool mIsTrapSoundPlayed;
    /// <summary>
    /// Guards the fall sound in the end sequence so it plays once.
    /// </summary>
    bool mIsExplodeSoundPlayed;

    /// <summary>
    /// Step within one Winter_Run cycle: 0 waits for the first skate sound, 1 waits for the second,
    /// and 2 waits for the clip to restart.
    /// </summary>
    int mSkateSoundState = 0;
    /// <summary>
    /// Step of the end sequence. Only case 0 is handled, so raising it after the results level
    /// loads stops further work.
    /// </summary>
    int mSequenceOutOfFuel = 0;
    /// <summary>
    /// Set by SetBoost. Switches the flame particles to longer-lived, larger puffs.
    /// </summary>
    bool mBoostFX;

    /// <summary>
    /// Road limit nodes in order of increasing z. Index 0 is the node just passed and index 1 the
    /// next one. Both loops drop the front entry once the rocket reaches node 1, so the list needs
    /// at least two entries at all times.
    /// </summary>
    List<GameObject> mLimitNodeList;

    CoyoteAnimation mCoyoteAnimation;

    //Jump Attributes
    bool mJumping;
    /// <summary>
    /// Set once the jump climbs above height 7. Landing is only accepted after that, so the rocket
    /// is not treated as landed at take-off.
    /// </summary>
    bool mWentHigh;
    /// <summary>
    /// Vertical velocity in units per second, shared by the jump and the out-of-fuel bounce. It is
    /// exposed by GetVelocity.
    /// </summary>
    float mVelocity;

    /// <summary>
    /// Spark effects while the fuel-less rocket scrapes the ground. A new pair is spawned when the
    /// old one is missing or no longer emitting.
    /// </summary>
    GameObject mFXSpark01;
    GameObject mFXSpark02;
    /// <summary>
    /// Time since the last ground bounce. Sparks stop emitting once it passes 0.2 seconds.
    /// </summary>
    float mTimeSpark;

    // Winter Intro Variables
    Camera mIntroCamera;
    /// <summary>
    /// Set when Winter_Run passes 3 seconds in the intro. It starts the slow-down of time and the
    /// ice loop blend.
    /// </summary>
    bool mIntroFirstStep = false;
    /// <summary>
    /// Set after the intro freeze has lasted 0.9 real seconds. From then on time speeds back up to
    /// normal.
    /// </summary>
    bool mIntroSlowDown = false;
    /// <summary>
    /// Guards the single camera move from the intro camera to the game camera.
    /// </summary>
    bool mMoveToGame = false;
    float mWinterIntroTimer;

    /// <summary>
    /// Real-time stamp taken when the winter intro freezes time. TIME_BEGIN_NOT_STARTED means no
    /// stamp yet.
    /// </summary>
    private float mTimeBegin;

    // Tilt tuning (degrees, degrees per second) and the winter pause not yet started
    static float ROTATION_SPEED = 80.0f;
    static float MAX_ROTATION = 20.0f;
    static float ROTATION_COMEBACK_SPEED = 60.0f;
    /// <summary>
    /// Negative marker for mTimeBegin. The intro only tests mTimeBegin &lt; 0, so any negative
    /// value means the freeze has not begun.
    /// </summary>
    static float TIME_BEGIN_NOT_STARTED = -1.0f;

    #endregion
    #endregion

    #region Properties
    #endregion

    #region Methods

    /// <summary>
    /// Needs the GameManager singleton and its properties ready. Instantiates its own rocket from
    /// the given prefab and owns it from then on.
    /// </summary>
    public CoyoteManager(GameObject aPrefab)
    {
        GameManager lGameManager = GameManager.GetInstance();
        GameProperties lProperties = lGameManager.GetGameProperties();

        // The rocket must exist and be scanned before any lookup below, because the scan fills
        // mCoyote, the flames and the other child references.
        mRocket = (GameObject)UnityEngine.Object.Instantiate(aPrefab);
        SetupRocketAccordingToUpgrade(mRocket);
        // Named lookups under the rocket for the scissors, handles and the two spot anchors, which
        // the winter skate trails use.
        mScissors = lGameManager.FindThisGameobject(mRocket, "Prop_Scissors");
        mScissorsMesh = lGameManager.FindThisGameobject(mRocket, "Prop_ScissorsMesh");
        mHandles = lGameManager.FindThisGameobject(mRocket, "Prop_Handles");
        mSpotLeft = lGameManager.FindThisGameobject(mRocket, "SpotLeft");
        mSpotRight = lGameManager.FindThisGameobject(mRocket, "SpotRight");

        // Starts empty. Nodes arrive through AddLimitNode, and Update must not run until at least
        // two are present.
        mLimitNodeList = new List<GameObject>();
        mActive = true;

        // Steering tuning is copied once here, so later changes to GameProperties do not affect
        // this instance.
        mAccel = lProperties.mBaseTurnAcceleration;
        mFriction = lProperties.mBaseTurnFriction;
        mMaxTurnSpeed = lProperties.mBaseMaxTurnSpeed;
        mRoadHalfWidth = lProperties.mRoadHalfWidth;
        mThreeLaneHalfWidth = lProperties.mThreeLaneHalfWidth;
        mSandLaneWidth = lProperties.mSandLaneWidth;

        // Tilt rates in degrees per second and the tilt limit in degrees come from the static
        // tuning values.
        mRotationSpeed = ROTATION_SPEED;
        mMaxRotation = MAX_ROTATION;
        mRotationComebackSpeed = ROTATION_COMEBACK_SPEED;

        // Colour gradients used by RocketFXManagement. Normal colours apply at low speed and
        // plasma colours at full speed.
        mNormalColor = new Color[] { new Color(1.0f, 0.95f, 0.6f, 0.9f), new Color(1.0f, 0.7f, 0.2f, 0.8f), new Color(1.0f, 0.4f, 0.1f, 0.6f), new Color(0.6f, 0.2f, 0.1f, 0.35f), new Color(0.2f, 0.2f, 0.2f, 0.1f) };
        mPlasmaColor = new Color[] { new Color(0.9f, 0.95f, 1.0f, 0.9f), new Color(0.5f, 0.75f, 1.0f, 0.8f), new Color(0.3f, 0.4f, 1.0f, 0.6f), new Color(0.4f, 0.2f, 0.8f, 0.35f), new Color(0.2f, 0.1f, 0.3f, 0.1f) };

        // Shared prefab for the two wrecks spawned when the desert rocket explodes.
        mWreckPrefab = lGameManager.mWreckPrefab;
        // The FPS camera serves as the death camera; the introduction camera is free in winter (no launch sequence)
        mDeathCamera = lGameManager.mFPSCamera;
        mIntroCamera = lGameManager.mCameraIntroduction;

        // Winter starts in the intro state, and the intro sequence in MainGameLoopWinter times
        // itself from the Winter_Run clip. Desert starts idle.
        if (StatsManager.IsWinterMode())
        {
            mTimeBegin = TIME_BEGIN_NOT_STARTED;
            mCoyoteAnimation = CoyoteAnimation.WINTER_ARABESQUE;
            mCoyote.animation.Play("Winter_Run");
        }
        else
        {
            PlayCoyoteIdle();
        }
    }

    /// <summary>
    /// Only the flag changes in winter. In desert, turning the manager off also hides every rocket
    /// renderer and stops the flames. Turning it back on does not restore them here.
    /// </summary>
    public void SetActive(bool aIsActive)
    {
        mActive = aIsActive;

        if (!StatsManager.IsWinterMode() && !aIsActive)
        {
            GameManager.GetInstance().SetRenderers(mRocket, false);
            StopFXs();
        }
	}

    /// <summary>
    /// Nodes must be added in road order. The loops treat the list as a queue and only ever compare
    /// against the next node's z.
    /// </summary>
    public void AddLimitNode(GameObject aNode)
    {
        mLimitNodeList.Add(aNode);
    }

    /// <summary>
    /// Retrieve Coyote's Root Object
    /// </summary>
    public GameObject GetCoyoteObject ()
        {
            return mCoyote;
        }
        
    /// <summary>
    /// Retrieve Coyote's Mesh Object
    /// </summary>
    public GameObject GetCoyoteMeshObject ()
        {
            return mCoyoteMesh;
        }

    /// <summary>
    /// Value from the last desert steering call. It does not change while steering is disabled.
    /// </summary>
    public bool IsOnSand()
    {
        return mOnSand;
    }

	/// <summary>
	/// Winter always restarts the hit clip. Desert ignores hits during the explosion and the
	/// almost-catch clip. Otherwise Random.value at or above 0.75 (about one hit in four) picks the
	/// centre hit, but only when road speed is at least 15. At speed 10 the left hit always plays.
	/// </summary>
	public void CoyoteIsHit()
    {
        if (StatsManager.IsWinterMode()) {
            mCoyoteAnimation = CoyoteAnimation.WINTER_HIT;
            mCoyote.animation.Play("Winter_Hit");
        }
        else if (mCoyoteAnimation != CoyoteAnimation.COYOTE_EXPLODE01 && mCoyoteAnimation != CoyoteAnimation.COYOTE_ALMOST_CATCH)
        { 
            if(UnityEngine.Random.value >= 0.75f && GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() >= 15)
            {    
                mCoyote.animation.Play("Coyote_Hit_Center");
                mCoyoteAnimation = CoyoteAnimation.COYOTE_HIT_CENTER;
            }
            else
            {
                mCoyote.animation.Play("Coyote_hit_left");
                mCoyoteAnimation = CoyoteAnimation.COYOTE_HIT_LEFT;
            }
        }
    }

    /// <summary>
    /// Desert only. It reuses the centre hit clip and state, so the loop returns to idle when that
    /// clip ends.
    /// </summary>
    public void CoyoteBoost()
    {
        if (StatsManager.IsWinterMode()) return;

        if (mCoyoteAnimation != CoyoteAnimation.COYOTE_EXPLODE01 && mCoyoteAnimation != CoyoteAnimation.COYOTE_ALMOST_CATCH)
        {
            mCoyote.animation.Play("Coyote_Hit_Center");
            mCoyoteAnimation = CoyoteAnimation.COYOTE_HIT_CENTER;
        }
    }

    /// <summary>
    /// Desert only. In the idle state there is about a one-in-four chance to blend the look-aside
    /// clip on top. The state is not changed, so idle handling continues underneath.
    /// </summary>
    public void CoyoteMissPower()
    {
        if (StatsManager.IsWinterMode()) return;

        if (mCoyoteAnimation == CoyoteAnimation.COYOTE_IDLE && UnityEngine.Random.value <= 0.25f)
        {
            mCoyote.animation.Blend("Coyote_wacthisside");
        }
    }

    /// <summary>
    /// Reads the tag on the grandparent of the next limit node, so node 1 must sit two levels below
    /// the road piece that carries the tunnel tag.
    /// </summary>
    public bool IsInTunnel()
    {
        return mLimitNodeList[1].transform.parent.parent.gameObject.CompareTag("IsTunnel");
    }

    /// <summary>
    /// Also switches the speed particle renderer, so control and the speed effect are on or off
    /// together.
    /// </summary>
    public void SetControl(bool aIsControllable)
    {
		mControllable = aIsControllable;

        if(mControllable)
        {
            ParticleRenderer lSpeedRenderer = GameManager.GetInstance().mSpeedEffectObj.GetComponent<ParticleRenderer>();
            lSpeedRenderer.enabled = true;
        }
        else
        {
            ParticleRenderer lSpeedRenderer = GameManager.GetInstance().mSpeedEffectObj.GetComponent<ParticleRenderer>();
            lSpeedRenderer.enabled = false;
        }
	}

	public bool IsInvincible()
	{
		return mIsInvincible;
	}

    public bool IsJumping()
    {
        return mJumping;
    }

	/// <summary>
	/// Invincibility only blocks the fuel-out checks. Collisions are handled outside this class.
	/// </summary>
	public void SetInvincible(bool aIsInvincible)
	{
		mIsInvincible = aIsInvincible;
	}

    public bool IsOnLimit()
    {
        return mIsOnLimit;
    }

    /// <summary>
    /// Shared vertical velocity. It is positive while rising in a jump or bounce.
    /// </summary>
    public float GetVelocity()
    {
        return mVelocity;
    }

    #region Update

    /// <summary>
    /// Does nothing while inactive. The caller's delta is passed on, though some sub-steps read
    /// Time.deltaTime directly.
    /// </summary>
    public void Update(float aDeltaTime)
    {
        if (!mActive)
        {
            return;
        }

        if (StatsManager.IsWinterMode())
        {
            MainGameLoopWinter(aDeltaTime);
        }
        else
        {
            MainGameLoopDesert(aDeltaTime);
        }
    }

    #endregion

    #region Desert Game Loop

    /// <summary>
    /// Per-frame desert update. Order matters: jump physics first, then node advance, flames,
    /// animation state, steering, the fuel-out bounce, the shadow, and last the stopped-rocket
    /// explosion.
    /// </summary>
    public void MainGameLoopDesert(float aDeltaTime) 
    {
        #region Jump
        // During a jump the road speed is raised to at least 40.
        if (mJumping)
        {
            if(GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() < 40)
                GameManager.GetInstance().GetRoadManager().SetCurrentSpeed(40);

            // Simple integration: move by the current velocity, then remove 10 units per second
            // from it. Starting at 13 from Jump, velocity reaches zero after about 1.3 seconds at
            // roughly 8.45 above the start height. That passes the threshold of 7, so landing
            // becomes allowed.
            mRocket.transform.Translate(new Vector3(0, mVelocity * aDeltaTime, 0), Space.World);
            mVelocity -= 10f * aDeltaTime;
            // Pitch follows velocity: the nose is down 26 degrees at launch speed 13 and turns the
            // other way while falling.
            mRocket.transform.eulerAngles = new Vector3(mVelocity * -2f, 0, mRocket.transform.eulerAngles.z);

            
            if(mRocket.transform.position.y > 7)
            {
                mWentHigh = true;
            }
            
            // Landing snaps the rocket to height 0.5 with zero pitch, keeps its roll, and plays
            // the spring-end clip. The state switch then returns to idle when that clip finishes.
            if (mRocket.transform.position.y <= 0.5f && mWentHigh)
            {

                PlayCoyoteSpringEnd();

                mRocket.transform.eulerAngles = new Vector3(0, 0, mRocket.transform.eulerAngles.z);
                mRocket.transform.position = new Vector3(mRocket.transform.position.x, 0.5f, mRocket.transform.position.z);
                mJumping = false;
            }
        }
        #endregion
        #region Desert

        // Removes at most one passed node per frame. If the rocket passes two nodes within one
        // frame, the list needs more than one frame to catch up.
        if (mLimitNodeList[1].transform.position.z <= mRocket.transform.position.z)
        {
            mLimitNodeList.RemoveAt(0);
        }
 
        // Road speed as a fraction of maximum speed. It is 0 at standstill and 1 at full speed,
        // and it drives flames, shader intensity, ear blending and steering.
        float lSpeedPercentage = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / GameManager.GetInstance().GetRoadManager().GetMaxSpeed();

        // Shader intensity falls linearly with speed: 5.0 at standstill and 0.5 at full speed.
        mRocket.renderer.material.SetFloat("_Intensity", 5.0f - (lSpeedPercentage * 4.5f));

        // Side flame pairs are driven by acceleration upgrade level: pair 02 from level 1, pair 03
        // from 6, pair 01 from 8 and pair 04 from 9. At level 7, pairs 02 and 03 are driven.
        int lAccleration = StatsManager.GetAccelerationLevel();

        if (lAccleration >= 1)
        {
            RocketFXManagement(mFireFxLeft02, lSpeedPercentage, false);
            RocketFXManagement(mFireFxRight02, lSpeedPercentage, false);
        }

        if(lAccleration >= 6)
        {
            RocketFXManagement(mFireFxLeft03, lSpeedPercentage, false);
            RocketFXManagement(mFireFxRight03, lSpeedPercentage, false);
        }

        if (lAccleration >= 8)
        {
            RocketFXManagement(mFireFxLeft01, lSpeedPercentage, false);
            RocketFXManagement(mFireFxRight01, lSpeedPercentage, false);
        }

        if (lAccleration >= 9)
        {
            RocketFXManagement(mFireFxLeft04, lSpeedPercentage, false);
            RocketFXManagement(mFireFxRight04, lSpeedPercentage, false);
        }

        // The main flame goes last, so on the first frame every side flame handled before it also
        // gets its emitter enabled before mGameStart turns on.
        RocketFXManagement(mFireFxMain, lSpeedPercentage, true);

        // One-shot clips return the state to idle once their clip stops playing. The ear clip is
        // blended with weight equal to the speed fraction, so the ears move more at speed.
        switch (mCoyoteAnimation)
        {
            case CoyoteAnimation.COYOTE_IDLE:
                {
                    mCoyote.animation.Blend("Coyote_Ear_Idle", lSpeedPercentage);
                    mDetonator.renderer.enabled = false;
                    break;
                }
            case CoyoteAnimation.COYOTE_HIT_LEFT:
                {
                    mCoyote.animation.Blend("Coyote_Ear_Idle", lSpeedPercentage);
                    if (!mCoyote.animation.IsPlaying("Coyote_hit_left"))
                    {
                        mCoyoteAnimation = CoyoteAnimation.COYOTE_IDLE;
                        mCoyote.animation.Play("idle");
                    }
                    break;
                }
            case CoyoteAnimation.COYOTE_HIT_CENTER:
                {
                    mCoyote.animation.Blend("Coyote_Ear_Idle", lSpeedPercentage);
                    if (!mCoyote.animation.IsPlaying("Coyote_Hit_Center"))
                    {
                        mCoyoteAnimation = CoyoteAnimation.COYOTE_IDLE;
                        mCoyote.animation.Play("idle");
                    }
                    break;
                }
            case CoyoteAnimation.COYOTE_ALMOST_CATCH:
                {
                    if (!mCoyote.animation.IsPlaying("Coyote_AlmostCatch"))
                    {
                        mCoyoteAnimation = CoyoteAnimation.COYOTE_IDLE;
                        mCoyote.animation.Play("idle");
                    }
                    break;
                }
            case CoyoteAnimation.COYOTE_SPRING_END:
                {
                    if (!mCoyote.animation.IsPlaying("Coyote_RessortFallEnd"))
                    {
                        mCoyoteAnimation = CoyoteAnimation.COYOTE_IDLE;
                        mCoyote.animation.Play("idle");
                    }
                    break;
                }
            case CoyoteAnimation.COYOTE_ROADBLOCK_REMOTE:
                {
                    mCoyote.animation.Blend("Coyote_Ear_Idle", lSpeedPercentage);

                    // The activation sound fires once, when the remote clip passes 0.8 seconds.
                    if (mCoyote.animation["RoadBlock_remote"].time >= 0.8f && !mIsTrapSoundPlayed)
                    {
                        SoundFXManager.GetInstance().PlaySound("ActivateRemote");
                        mIsTrapSoundPlayed = true;
                    }

                    if (!mCoyote.animation.IsPlaying("RoadBlock_remote"))
                    {
                        mDetonator.renderer.enabled = false;
                        mCoyoteAnimation = CoyoteAnimation.COYOTE_IDLE;
                        mCoyote.animation.Play("idle");
                    }
                    break;
                }
            // No handling while springing. This state ends when the jump landing calls
            // PlayCoyoteSpringEnd.
            case CoyoteAnimation.COYOTE_SPRING:
                {
                    break;
                }
        }


        // Steering runs after the animation switch, so the tilt clips it blends check this frame's
        // state.
        ControlWithKeyboardDesert(aDeltaTime);

        // Out of fuel, not invincible, not jumping and still moving: this runs the fuel-out scrape
        // and bounce, but only in the main game state.
        if (StatsManager.GetFuel() <= 0 &&
            !mIsInvincible &&
            !mJumping &&
            GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() > 1.0f)
        {
            if (GameManager.GetInstance().GetGameState() == GameState.MAIN_GAME)
            {
                // Between road speeds 8 and 30 the rocket hops along the ground. Below 8 it is
                // pinned flat and scrapes.
                if (GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() <= 30.0f)
                {
                    if (GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() >= 8.0f)
                    {
                        // Same gravity as the jump, but with a pitch factor of 1 instead of 2, so
                        // hops tilt half as much.
                        mVelocity -= 10f * Time.deltaTime;
                        mRocket.transform.Translate(new Vector3(0, mVelocity * Time.deltaTime, 0), Space.World);
                        mRocket.transform.eulerAngles = new Vector3(mVelocity * -1f, 0, mRocket.transform.eulerAngles.z);

                        // While falling below height 1, new sparks are spawned when none exist or
                        // the old ones have stopped emitting. The two emitters face opposite yaws
                        // to spray to both sides.
                        if (mVelocity < 0)
                        {
                            if (mRocket.transform.position.y <= 1f)
                            {
                                if (mFXSpark01 == null || !mFXSpark01.GetComponent<ParticleEmitter>().emit)
                                {
                                    mFXSpark01 = GameManager.GetInstance().GetFXManager().SpawnFX(22, mRocket, new Vector3(0, 0.2f, 0.0f), true);
                                    mFXSpark02 = GameManager.GetInstance().GetFXManager().SpawnFX(22, mRocket, new Vector3(0, 0.2f, 0.0f), true);
                                    mFXSpark01.transform.eulerAngles = new Vector3(-60, 150f, 0);
                                    mFXSpark02.transform.eulerAngles = new Vector3(-60, -150f, 0);
                                }
                            }
                        }

                        // On each ground contact the rocket is clamped to height 0, the camera
                        // shakes, and a new upward velocity of road speed over 7 is set. At speed
                        // 21 that gives 3, a hop of roughly 0.45 units.
                        if (mRocket.transform.position.y <= 0)
                        {
                            mTimeSpark = 0;
                            GameManager.GetInstance().GetCameraManager().CameraShake(0.15f, 1300.0f);
                            mRocket.transform.position = new Vector3(mRocket.transform.position.x, 0, mRocket.transform.position.z);
                            mVelocity = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / 7;
                        }

                        // Sparks stop emitting 0.2 seconds after the last bounce. The timer resets
                        // on each contact.
                        if (mFXSpark01 != null)
                        {
                            mTimeSpark += Time.deltaTime;
                            if (mTimeSpark > 0.2f)
                            {
                                if (mFXSpark01 != null)
                                {
                                    mFXSpark01.GetComponent<ParticleEmitter>().emit = false;
                                }

                                if (mFXSpark02 != null)
                                {
                                    mFXSpark02.GetComponent<ParticleEmitter>().emit = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Below speed 8, sparks stop at or below 4. Between 4 and 8, any missing
                        // spark effect is recreated. Either way the rocket is held level on the
                        // ground.
                        if (GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() <= 4.0f)
                        {
                            if (mFXSpark01 != null)
                            {
                                mFXSpark01.GetComponent<ParticleEmitter>().emit = false;
                            }

                            if (mFXSpark02 != null)
                            {
                                mFXSpark02.GetComponent<ParticleEmitter>().emit = false;
                            }
                        }
                        else
                        {
                            if (mFXSpark01 == null)
                            {
                                mFXSpark01 = GameManager.GetInstance().GetFXManager().SpawnFX(22, mRocket, new Vector3(0, 0.2f, 0.0f), true);
                                mFXSpark01.transform.eulerAngles = new Vector3(-60, 150f, 0);
                            }

                            if (mFXSpark02 == null)
                            {
                                mFXSpark02 = GameManager.GetInstance().GetFXManager().SpawnFX(22, mRocket, new Vector3(0, 0.2f, 0.0f), true);
                                mFXSpark02.transform.eulerAngles = new Vector3(-60, -150f, 0);
                            }
                        }

                        mRocket.transform.eulerAngles = new Vector3(0f, 0, 0);
                        mRocket.transform.position = new Vector3(mRocket.transform.position.x, 0, mRocket.transform.position.z);
                    }
                }
            }
        }

        // The shadow follows the rocket's x and z but stays on the ground with no rotation.
        mShadow.transform.position = new Vector3(mRocket.transform.position.x, 0.02f, mRocket.transform.position.z);
        mShadow.transform.eulerAngles = new Vector3(0, 0, 0);

        // Stopped with no fuel: starts and then advances the explosion. Speed is forced to 0 so
        // this branch keeps running on every later frame.
        if (GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() <= 1.0f)
        {
            if (StatsManager.GetFuel() <= 0 &&
                !mIsInvincible &&
                !mJumping)
            {
                if (mFXSpark01 != null)
                {
                    mFXSpark01.GetComponent<ParticleEmitter>().emit = false;
                }

                if (mFXSpark02 != null)
                {
                    mFXSpark02.GetComponent<ParticleEmitter>().emit = false;
                }

                mRocket.transform.localScale = new Vector3(1, 1, 1);
                mRocket.transform.eulerAngles = new Vector3(0, 0, 0);
                GameManager.GetInstance().GetRoadManager().SetCurrentSpeed(0);

                // One-time setup: death camera on, physics plane spawned, GUI off, all obstacles
                // removed, and Coyote_Explode01 started from a stopped animation.
                if (!mIsExploding)
                {
                    mDeathCamera.enabled = true;
                    mPlanePhysic = (GameObject)UnityEngine.Object.Instantiate(GameManager.GetInstance().mPlanePhysicPrefab, new Vector3(0.0f, 0.1f, 0.0f), new Quaternion(0, 0, 0, 0));

                    GameManager.GetInstance().mCamera.GetComponent<InGameGUI>().SetActive(false);
                    GameManager.GetInstance().GetRoadManager().DestroyAllObstacles();
                    mCoyoteAnimation = CoyoteAnimation.COYOTE_EXPLODE01;
                    mIsExploding = true;
                    mCoyote.animation.Stop();
                    mCoyote.animation.Play("Coyote_Explode01");
                }

                // At 2.9 seconds into the explosion clip, everything happens once: the scorch
                // mark, two explosion effects, sound and fail music, the rocket hidden, and two
                // wrecks flung apart. It also starts the end timer.
                if (mCoyote.animation["Coyote_Explode01"].time >= 2.9f && !mAttemptEnd)
                {
                    UnityEngine.Object.Instantiate(GameManager.GetInstance().mExplosionMark, new Vector3(mRocket.transform.position.x, 0.05f, -0.5f), new Quaternion(0, 0, 0, 0));


                    GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, mRocket, new Vector3(0, 0.5f, 0.5f));
                    GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, mRocket, new Vector3(-1, 0.5f, -0.5f));
                                                                                    
                    mRocket.audio.Stop();
                    SoundFXManager.GetInstance().PlaySound("Explosion");
                    GameManager.GetInstance().SetFailMusic();

                    GameManager.GetInstance().SetRenderers(mRocket, false);

                    mWreck1 = (GameObject)UnityEngine.Object.Instantiate(mWreckPrefab, mRocket.transform.position + new Vector3(0f, 1f, -0.5f), new Quaternion(0, 0, 0, 0));
                    mWreck2 = (GameObject)UnityEngine.Object.Instantiate(mWreckPrefab, mRocket.transform.position + new Vector3(0f, 0.5f, 0.5f), new Quaternion(0, 0, 0, 0));

                    // Integer arguments select Random.Range's int overload, whose upper bound is
                    // exclusive. The first wreck's parts get an upward impulse of 12 and forward z
                    // of 0 or 1. The second wreck's parts get 12 to 14 upward and z of -2 or -1.
                    // Each part also gets a random spin.
                    for (int i = 0; i < mWreck1.transform.GetChildCount(); i++)
                    {
                        mWreck1.transform.GetChild(i).gameObject.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-0.7f, 0.7f), UnityEngine.Random.Range(12, 13), UnityEngine.Random.Range(0, 2)), ForceMode.Impulse);
                        mWreck1.transform.GetChild(i).gameObject.rigidbody.AddTorque(new Vector3(UnityEngine.Random.value * 150.0f, UnityEngine.Random.value * 150.0f, UnityEngine.Random.value * 150.0f));
                    }

                    for (int i = 0; i < mWreck2.transform.GetChildCount(); i++)
                    {
                        mWreck2.transform.GetChild(i).gameObject.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-0.7f, 0.7f), UnityEngine.Random.Range(12, 15), UnityEngine.Random.Range(-2, 0)), ForceMode.Impulse);
                        mWreck2.transform.GetChild(i).gameObject.rigidbody.AddTorque(new Vector3(UnityEngine.Random.value * 150.0f, UnityEngine.Random.value * 150.0f, UnityEngine.Random.value * 150.0f));
                    }

                    mAttemptEndTimer = 0.0f;
                    mAttemptEnd = true;

                    if (mFireFxMain != null)
                    {
                        ParticleEmitter lFXEmitter = mFireFxMain.GetComponent<ParticleEmitter>();
                        lFXEmitter.enabled = false;
                    }
                }

                // After Explode01 ends, the mesh is hidden and its first three materials take the
                // smoked texture. The mesh needs at least three materials. The coyote is raised by
                // 0.25 for the next clip.
                if (!mCoyote.animation.IsPlaying("Coyote_Explode01") && !mIsExplode01)
                {
                    mIsExplode01 = true;

                    mCoyoteMesh.renderer.enabled = false;
                    mCoyoteMesh.renderer.materials[0].mainTexture = GameManager.GetInstance().mSmokedCoyote;
                    mCoyoteMesh.renderer.materials[1].mainTexture = GameManager.GetInstance().mSmokedCoyote;
                    mCoyoteMesh.renderer.materials[2].mainTexture = GameManager.GetInstance().mSmokedCoyote;


                    mCoyote.transform.Translate(new Vector3(0.0f, 0.25f, 0.0f));
                }

                // End timeline from the explosion: the fall sound at 2.15 seconds; at 4 seconds
                // the mesh is shown once with a smoke effect and Coyote_Explode02; at 7 seconds
                // the results level loads. The timer is advanced after the checks.
                if (mAttemptEnd)
                {
                    switch (mSequenceOutOfFuel)
                    {
                        case 0:
                            {
                                if (mAttemptEndTimer > 2.15f && !mIsExplodeSoundPlayed)
                                {
                                    mIsExplodeSoundPlayed = true;
                                    SoundFXManager.GetInstance().PlaySound("CoyoteFallGround");
                                }

                                if (mAttemptEndTimer > 4.0f)
                                {
                                    if (!mCoyoteMesh.renderer.enabled)
                                    {
                                        mCoyoteMesh.renderer.enabled = true;
                                        mCoyote.animation.Stop();
                                        GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(20, mCoyote, new Vector3(0.0f, 0.4f, -0.8f), true);
                                        mCoyote.animation.Play("Coyote_Explode02");
                                    }

                                    if (mAttemptEndTimer > 7.0f)
                                    {
                                        // Raising the step takes the sequence out of case 0, so
                                        // the level load is requested only once.
                                        mSequenceOutOfFuel++;
                                        GameManager.GetInstance().LoadLevel("EndRaceResult");
                                    }
                                }

                                break;
                            }
                    }

                    mAttemptEndTimer += aDeltaTime;
                }
            }
        }  
        #endregion
    }

    #endregion

    #region Winter Game Loop

    /// <summary>
    /// Per-frame winter update. Node advance and steering run first, then the fuel-out death, then
    /// the state machine that also drives the intro.
    /// </summary>
    public void MainGameLoopWinter(float aDeltaTime)
    {
        if (mLimitNodeList[1].transform.position.z <= mRocket.transform.position.z)
        {
            mLimitNodeList.RemoveAt(0);
        }

        float lSpeedPercentage = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / GameManager.GetInstance().GetRoadManager().GetMaxSpeed();

        ControlWithKeyboardWinter(aDeltaTime);

        // In winter, running out of fuel stops the road at once with no speed or jump condition.
        // Only invincibility prevents it.
        if (StatsManager.GetFuel() <= 0 &&
                    !mIsInvincible)
        {
            GameManager.GetInstance().GetRoadManager().SetCurrentSpeed(0);

            mAttemptEndTimer += aDeltaTime;

            // One-time death setup, guarded by the state: reset the scale, move the death camera
            // to the coyote's CameraMoveTo child, clear obstacles within 5 units, and raise the
            // coyote by 0.2 as Winter_Death starts.
            if (mCoyoteAnimation != CoyoteAnimation.WINTER_DEATH)
            {
                mCoyote.transform.localScale = new Vector3(1, 1, 1);

                mDeathCamera.enabled = true;

                GameManager.GetInstance().SetFailMusic();
                CameraUtilsHolder.GetInstance().MoveToInOut(mDeathCamera, mCoyote.transform.Find("CameraMoveTo"), new Vector3(0, 0, 0), 1, false, false);
                GameManager.GetInstance().GetRoadManager().DestroyAllObstaclesInRange(mCoyote.transform, 5.0f);

                mCoyoteAnimation = CoyoteAnimation.WINTER_DEATH;
                mCoyote.animation.Play("Winter_Death");
                mCoyote.transform.position = new Vector3(mCoyote.transform.position.x, mCoyote.transform.position.y + 0.2f, mCoyote.transform.position.z);
            }

            if (mCoyoteAnimation == CoyoteAnimation.WINTER_DEATH)
            {
                mCoyote.transform.Find("Shadow").gameObject.renderer.enabled = false;

                // Slow motion at 0.2 time scale while Winter_Death is in its first half second,
                // then normal time.
                if (mCoyote.animation["Winter_Death"].time >= 0.0f && mCoyote.animation["Winter_Death"].time <= 0.5f)
                {
                    Time.timeScale = 0.2f;
                }
                else
                {
                    Time.timeScale = 1.0f;
                }
            }

            // Once the death clip reaches 5 seconds, the results level is requested.
            if (mCoyote.animation["Winter_Death"].time >= 5)
            {
                GameManager.GetInstance().LoadLevel("EndRaceResult");
            }
        }

        switch (mCoyoteAnimation)
        {
            // Winter intro, timed by the Winter_Run clip. Control and the speed effect are forced
            // off each frame until the handover at the end.
            case CoyoteAnimation.WINTER_ARABESQUE:
                {
                    GameManager.GetInstance().GetCoyoteManager().SetControl(false);
                    ParticleRenderer lSpeed = GameManager.GetInstance().mSpeedEffectObj.GetComponent<ParticleRenderer>();
                    GrayscaleEffect lGrascale = mIntroCamera.GetComponent<GrayscaleEffect>();
                    InGameGUI lInGameGUI = GameManager.GetInstance().mCamera.GetComponent<InGameGUI>();

                    lGrascale.enabled = false;

                    lSpeed.enabled = false;

                    // Alternating skate sounds at 0.5, 1.0, 1.5, 2.0 and 2.5 seconds into the
                    // intro run. The 3.0 second flag plays nothing.
                    if (mCoyote.animation["Winter_Run"].time > 0.5f && !mSkateSoundIntro01)
                    {
                        mSkateSoundIntro01 = true;
                        SoundFXManager.GetInstance().PlaySkateSound(true, mCoyote);
                    }

                    if (mCoyote.animation["Winter_Run"].time > 1.0f && !mSkateSoundIntro02)
                    {
                        mSkateSoundIntro02 = true;
                        SoundFXManager.GetInstance().PlaySkateSound(false, mCoyote);
                    }

                    if (mCoyote.animation["Winter_Run"].time > 1.5f && !mSkateSoundIntro03)
                    {
                        mSkateSoundIntro03 = true;
                        SoundFXManager.GetInstance().PlaySkateSound(true, mCoyote);
                    }

                    if (mCoyote.animation["Winter_Run"].time > 2.0f && !mSkateSoundIntro04)
                    {
                        mSkateSoundIntro04 = true;
                        SoundFXManager.GetInstance().PlaySkateSound(false, mCoyote);
                    }

                    if (mCoyote.animation["Winter_Run"].time > 2.5f && !mSkateSoundIntro05)
                    {
                        mSkateSoundIntro05 = true;
                        SoundFXManager.GetInstance().PlaySkateSound(true, mCoyote);
                    }

                    if (mCoyote.animation["Winter_Run"].time > 3.0f && !mSkateSoundIntro06)
                    {
                        mSkateSoundIntro06 = true;
                    }

                    // WinterStartEnd is called on each frame from 1 second until mIntroFirstStep
                    // is set at 3 seconds, not just once.
                    if (!mIntroFirstStep)
                    {
                        if (mCoyote.animation["Winter_Run"].time > 1.0f)
                        {
                            GameManager.GetInstance().GetRoadrunnerManager().WinterStartEnd();
                        }
                    }

                    if (!mIntroFirstStep)
                    {
                        if (mCoyote.animation["Winter_Run"].time > 3.0f)
                        {
                            // The ice loop goes on animation layer 2 so it overrides the run clip
                            // while blended in.
                            mIntroFirstStep = true;
                            mCoyote.animation["Winter_IceLoop"].layer = 2;
                            mCoyote.animation.Blend("Winter_IceLoop");
                        }
                    }

                    // Time scale drops by 1.9 per second of scaled time. Scaled deltaTime shrinks
                    // with it, so the ramp slows as it goes. At 0.1 time freezes at 0, and real
                    // time is used from there, because scaled time no longer advances.
                    if (mIntroFirstStep && !mIntroSlowDown)
                    {
                        Time.timeScale -= 1.9f * Time.deltaTime;

                        if (Time.timeScale <= 0.1f)
                        {
                            Time.timeScale = 0;

                            // First frozen frame: show the GUI overlay and stamp real time. After
                            // 0.9 real seconds, jump to 0.3 time scale, hide the overlay and start
                            // speeding up.
                            if (mTimeBegin < 0)
                            {
                                lInGameGUI.SetCoyotusSkatus(true);
                                mTimeBegin = Time.realtimeSinceStartup;
                            }
                            else if (Time.realtimeSinceStartup - mTimeBegin >= 0.9f)
                            {
                                Time.timeScale = 0.3f;
                                lInGameGUI.SetCoyotusSkatus(false);
                                mIntroSlowDown = true;
                            }

                            
                        }
                    }

                    // Time speeds back up at the same 1.9 rate and is capped at 1.
                    if (mIntroFirstStep && mIntroSlowDown)
                    {
                        Time.timeScale += 1.9f * Time.deltaTime;

                        if (Time.timeScale >= 1)
                        {
                            Time.timeScale = 1;
                        }
                    }

                    // Once the ice loop passes 1 second, the intro camera starts one move toward
                    // the main game camera.
                    if (mCoyote.animation["Winter_IceLoop"].time > 1.0f && !mMoveToGame)
                    {
                        mMoveToGame = true;
                        CameraUtilsHolder.GetInstance().MoveToInOut(mIntroCamera, GameManager.GetInstance().mCamera.transform, new Vector3(0, 0, 0), 1, false, false);
                    }

                    // From 1.8 seconds the ice loop's blend weight is driven to zero, so it fades
                    // before it stops at 2 seconds.
                    if (mCoyote.animation["Winter_IceLoop"].time > 1.8f)
                    {
                        mCoyote.animation.Blend("Winter_IceLoop", 0.0f);
                    }

                    // Handover at 2 seconds: the ice loop stops and its layer resets to 0, the
                    // speed effect is back, the intro camera is off, control and GUI are on, and
                    // time is normal. Winter_Run plays once per cycle from now on.
                    if (mCoyote.animation["Winter_IceLoop"].time > 2.0f)
                    {
                        mCoyote.animation.Stop("Winter_IceLoop");
                        lSpeed.enabled = true;
                        mIntroCamera.enabled = false;
                        GameManager.GetInstance().GetCoyoteManager().SetControl(true);
                        mCoyote.animation.Play("Winter_Run");
                        mCoyote.animation["Winter_Run"].wrapMode = WrapMode.Once;
                        mCoyoteAnimation = CoyoteAnimation.WINTER_RUN;
                        mCoyote.animation["Winter_IceLoop"].layer = 0;
                        InGameGUI lGui = GameManager.GetInstance().mCamera.GetComponent<InGameGUI>();
                        lGui.SetActive(true);
                        Time.timeScale = 1;
                    }
                    break;
                }
            case CoyoteAnimation.WINTER_RUN:
                {
                    // Winter_Run plays once per cycle, so it is restarted here when it ends, which
                    // also resets the skate sound step.
                    if (!mCoyote.animation.IsPlaying("Winter_Run"))
                    {
                        mCoyote.animation.Play("Winter_Run");
                        mSkateSoundState = 0;
                    }


                    // Run clip speed follows the road speed fraction, with a floor of 0.4. At 25
                    // percent of maximum speed the clip still plays at 0.4.
                    mCoyote.animation["Winter_Run"].speed = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / GameManager.GetInstance().GetRoadManager().GetMaxSpeed();

                    if (mCoyote.animation["Winter_Run"].speed < 0.4f)
                    {
                        mCoyote.animation["Winter_Run"].speed = 0.4f;
                    }

                    // Two skate sounds per run cycle, at the clip start and at 0.5 seconds. Above
                    // road speed 20, each also leaves a trail at the right or left spot. Step 2
                    // waits for the restart.
                    switch (mSkateSoundState)
                    {
                        case 0:
                            {
                                if (mCoyote.animation["Winter_Run"].time > 0)
                                {
                                    SoundFXManager.GetInstance().PlaySkateSound(true, mCoyote);
                                    mSkateSoundState = 1;

                                    if (GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() > 20.0f)
                                    {
                                        GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FX_LIST.FX_TRAIL, mSpotRight, new Vector3(0, 0, 0), true);
                                    }
                                }
                                break;
                            }
                        case 1:
                            {
                                if (mCoyote.animation["Winter_Run"].time > 0.5f)
                                {
                                    SoundFXManager.GetInstance().PlaySkateSound(false, mCoyote);
                                    mSkateSoundState = 2;

                                    if (GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() > 20.0f)
                                    {
                                        GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FX_LIST.FX_TRAIL, mSpotLeft, new Vector3(0, 0, 0), true);
                                    }
                                }
                                break;
                            }
                    }

                    break;
                }
            // When Winter_Start ends, the coyote switches to running and the road manager is
            // activated.
            case CoyoteAnimation.WINTER_START:
                {
                    if (!mCoyote.animation.IsPlaying("Winter_Start"))
                    {
                        mCoyoteAnimation = CoyoteAnimation.WINTER_RUN;
                        mCoyote.animation.Play("Winter_Run");
                        GameManager.GetInstance().GetRoadManager().SetActive(true);
                    }

                    break;
                }
            case CoyoteAnimation.WINTER_HIT:
                {
                    if (!mCoyote.animation.IsPlaying("Winter_Hit"))
                    {
                        mCoyoteAnimation = CoyoteAnimation.WINTER_RUN;
                        mCoyote.animation.Play("Winter_Run");
                    }

                    break;
                }
            case CoyoteAnimation.WINTER_TRY_TO_CATCH:
                {
                    if (!mCoyote.animation.IsPlaying("Winter_tryToCatch"))
                    {
                        mCoyoteAnimation = CoyoteAnimation.WINTER_RUN;
                        mCoyote.animation.Play("Winter_Run");
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Winter steering: same path and edge logic as desert, but with no tilt, no jump check, and
    /// movement applied before the edge clamp.
    /// </summary>
    private void ControlWithKeyboardWinter(float aDeltaTime)
    {
        if (!mControllable)
        {
            return;
        }


        // Axis input rounded to -1, 0 or 1, so analog input acts as digital steering.
        int lDirection = Mathf.RoundToInt(Input.GetAxis("Horizontal"));

        //mLimitNodeList[1] == next node
        Vector3 lVec = mLimitNodeList[1].transform.position - mLimitNodeList[0].transform.position;
        // Fraction of the way from node 0 to node 1 along z, used to put the path centre between
        // them. With node 0 at z 0, x 0, node 1 at z 10, x 2, and the rocket at z 4, the fraction
        // is 0.4 and the centre x is 0.8.
        float lAlpha = (mRocket.transform.position.z - mLimitNodeList[0].transform.position.z) / (mLimitNodeList[1].transform.position.z - mLimitNodeList[0].transform.position.z);
        lVec *= lAlpha;
        Vector3 lNodeDir = mLimitNodeList[0].transform.position + lVec;
        float lHalfWidth;

        // Half width blends linearly when going between three-lane and normal sections. With
        // three-lane 2.5, road 3 and sand 1, leaving a three-lane node at fraction 0.5 gives 2.5 +
        // (4 - 2.5) * 0.5 = 3.25.
        if (mLimitNodeList[0].CompareTag("IsThreeLane"))
        {
            lHalfWidth = mThreeLaneHalfWidth;

            if (! mLimitNodeList[1].CompareTag("IsThreeLane"))
            {
                lHalfWidth += (mRoadHalfWidth + mSandLaneWidth - mThreeLaneHalfWidth) * lAlpha;
            }
        }
        else
        {
            lHalfWidth = mRoadHalfWidth + mSandLaneWidth;

            if (mLimitNodeList[1].CompareTag("IsThreeLane"))
            {
                lHalfWidth -= (mRoadHalfWidth + mSandLaneWidth - mThreeLaneHalfWidth) * lAlpha;
            }
        }



        if (!StatsManager.IsWinterMode())
        {
            if (mRocket.transform.position.x > lNodeDir.x + mRoadHalfWidth ||
                        (mRocket.transform.position.x < lNodeDir.x - mRoadHalfWidth &&
                        StatsManager.GetFuel() > 1.0f))
            {
                if (mSandFX == null)
                {
                    mSandFX = GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FX_LIST.FX_RUNNING_IN_AREIA, mRocket, new Vector3(0, 0, 0), true);
                }

                mOnSand = true;
            }
            else
            {
                if (mSandFX != null)
                {
                    UnityEngine.Object.Destroy(mSandFX);
                    mSandFX = null;
                }

                mOnSand = false;
            }
        }



        // Input accelerates lateral speed. With no input, friction scales it once per frame.
        mCurrentSpeed += mAccel * lDirection * aDeltaTime;

        if (lDirection == 0)
        {
            mCurrentSpeed *= mFriction;
        }

        float lSpeedPercentage = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / GameManager.GetInstance().GetRoadManager().GetMaxSpeed();

        // The cap scales with road speed. At half maximum speed the cap is half of mMaxTurnSpeed,
        // and at standstill it is zero, so the rocket cannot slide.
        float lMaxTurnSpeedModified = lSpeedPercentage * mMaxTurnSpeed;

        if (mCurrentSpeed < -lMaxTurnSpeedModified)
        {
            mCurrentSpeed = -lMaxTurnSpeedModified;
        }
        else if (mCurrentSpeed > lMaxTurnSpeedModified)
        {
            mCurrentSpeed = lMaxTurnSpeedModified;
        }

        // Fixed control moves by the fixed timestep rather than the frame delta, while
        // acceleration above still uses the frame delta.
        if (StatsManager.IsFixedControl())
        {
            mRocket.transform.Translate(new Vector3(mCurrentSpeed * Time.fixedDeltaTime, 0, 0), Space.World);
        }
        else
        {
            mRocket.transform.Translate(new Vector3(mCurrentSpeed * Time.deltaTime, 0, 0), Space.World);
        }




        // Past an edge, the rocket is snapped onto it. Lateral speed is zeroed and the limit flag
        // set only when input pushes outward or is zero, so steering back inward keeps its speed.
        mIsOnLimit = false;

        if (mRocket.transform.position.x > lNodeDir.x + lHalfWidth)
        {
            if (lDirection >= 0)
            {
                mIsOnLimit = true;
                mCurrentSpeed = 0;
            }

            mRocket.transform.position = new Vector3(lNodeDir.x + lHalfWidth, mRocket.transform.position.y, mRocket.transform.position.z);
        }
        else if (mRocket.transform.position.x < lNodeDir.x - lHalfWidth)
        {
            if (lDirection <= 0)
            {
                mIsOnLimit = true;
                mCurrentSpeed = 0;
            }

            mRocket.transform.position = new Vector3(lNodeDir.x - lHalfWidth, mRocket.transform.position.y, mRocket.transform.position.z);
        }


        // The speed effect follows the rocket sideways only.
        GameManager.GetInstance().mSpeedEffectObj.transform.position = new Vector3(mRocket.transform.position.x, GameManager.GetInstance().mSpeedEffectObj.transform.position.y, GameManager.GetInstance().mSpeedEffectObj.transform.position.z);
    }

    /// <summary>
    /// Unlike the other winter Play methods, this is not blocked during the death state.
    /// </summary>
    public void PlayLoopFail()
    {
        mCoyoteAnimation = CoyoteAnimation.WINTER_FALL_LOOP;
        mCoyote.animation.Play("Winter_FallLoop");
    }

    #endregion

    /// <summary>
    /// Desert steering: path centre and edge width as in winter, plus sand detection and tilt. The
    /// edge clamp runs before the move, so a step past the edge is corrected on the next frame.
    /// </summary>
    private void ControlWithKeyboardDesert(float aDeltaTime)
    {
        if (!mControllable)
        {
            return;
        }

        // Cleared each call. The edge clamps, no input, or a side switch set it again below.
        mRotationComeback = false;

        int lDirection = Mathf.RoundToInt(Input.GetAxis("Horizontal"));

        //mLimitNodeList[1] == next node
        Vector3 lVec = mLimitNodeList[1].transform.position - mLimitNodeList[0].transform.position;
        float lAlpha = (mRocket.transform.position.z - mLimitNodeList[0].transform.position.z) / (mLimitNodeList[1].transform.position.z - mLimitNodeList[0].transform.position.z);
        lVec *= lAlpha;
        Vector3 lNodeDir = mLimitNodeList[0].transform.position + lVec;
        float lHalfWidth;

        if (mLimitNodeList[0].CompareTag("IsThreeLane"))
        {
            lHalfWidth = mThreeLaneHalfWidth;

            if (! mLimitNodeList[1].CompareTag("IsThreeLane"))
            {
                lHalfWidth += (mRoadHalfWidth + mSandLaneWidth - mThreeLaneHalfWidth) * lAlpha;
            }
        }
        else
        {
            lHalfWidth = mRoadHalfWidth + mSandLaneWidth;

            if (mLimitNodeList[1].CompareTag("IsThreeLane"))
            {
                lHalfWidth -= (mRoadHalfWidth + mSandLaneWidth - mThreeLaneHalfWidth) * lAlpha;
            }
        }

        // Sand means beyond the road half width, not the sand-inclusive edge, and only when not
        // jumping and at road speed 4 or more. The dust effect exists only while on sand.
        if ((mRocket.transform.position.x > lNodeDir.x + mRoadHalfWidth ||
                    mRocket.transform.position.x < lNodeDir.x - mRoadHalfWidth) &&
            !mJumping && GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() >= 4.0f)
        {
            if (mSandFX == null)
            {
                mSandFX = GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FX_LIST.FX_RUNNING_IN_AREIA, mRocket, new Vector3(0, 0, 0), true);
            }
            mOnSand = true;
        }
        else
        {
            if(mSandFX != null)
            {
                UnityEngine.Object.Destroy(mSandFX);
                mSandFX = null;
            }
            mOnSand = false;
        }


        mCurrentSpeed += mAccel * lDirection * aDeltaTime;

        if (lDirection == 0)
        {
            mCurrentSpeed *= mFriction;
        }

        float lSpeedPercentage = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / GameManager.GetInstance().GetRoadManager().GetMaxSpeed();
        float lMaxTurnSpeedModified = lSpeedPercentage * mMaxTurnSpeed;
        // Tilt rate scales with speed, but the ease-back rate does not, so at low speed tilt
        // builds slowly yet recovers at full rate.
        float lRotationSpeedModified = lSpeedPercentage * mRotationSpeed;
        float lRotationComebackSpeedModified = mRotationComebackSpeed;

        if (mCurrentSpeed < -lMaxTurnSpeedModified)
        {
            mCurrentSpeed = -lMaxTurnSpeedModified;
        }
        else if (mCurrentSpeed > lMaxTurnSpeedModified)
        {
            mCurrentSpeed = lMaxTurnSpeedModified;
        }

        mIsOnLimit = false;

        if (mRocket.transform.position.x > lNodeDir.x + lHalfWidth)
        {
            if (lDirection >= 0)
            {
                mIsOnLimit = true;
                mCurrentSpeed = 0;
            }

            // Hitting either edge also lets the tilt ease back.
            mRotationComeback = true;
            mRocket.transform.position = new Vector3(lNodeDir.x + lHalfWidth, mRocket.transform.position.y, mRocket.transform.position.z);
        }
        else if (mRocket.transform.position.x < lNodeDir.x - lHalfWidth)
        {
            if (lDirection <= 0)
            {
                mIsOnLimit = true;
                mCurrentSpeed = 0;
            }

            mRotationComeback = true;
            mRocket.transform.position = new Vector3(lNodeDir.x - lHalfWidth, mRocket.transform.position.y, mRocket.transform.position.z);
        }

        if (lDirection == 0)
        {
            mRotationComeback = true;
        }
        else if (lDirection < 0)
        {
            // Left input builds positive tilt, blending Turn_left only in idle. If tilt is still
            // negative from steering right, the ease-back also runs, so the switch uses both
            // rates.
            if (!mRotationComeback)
            {
                if (mCoyoteAnimation == CoyoteAnimation.COYOTE_IDLE)
                {
                    mCoyote.animation["Turn_left"].enabled = true;
                    mCoyote.animation.Blend("Turn_left");
                }

                mRotation += lRotationSpeedModified * aDeltaTime;

                if (mRotation < 0)
                {
                    mRotationComeback = true;
                }
            }

            if (mRotation > mMaxRotation)
            {
                mRotation = mMaxRotation;
            }

            // The clip is scrubbed, not played: its time is the tilt fraction of its length. Tilt
            // 10 of 20 puts Turn_left at half its length.
            mCoyote.animation["Turn_left"].time = mCoyote.animation["Turn_left"].length * (mRotation / mMaxRotation);
        }
        else if (lDirection > 0)
        {
            // Mirror of the left case with the Turn_rigth clip and negative tilt.
            if (!mRotationComeback)
            {
                if (mCoyoteAnimation == CoyoteAnimation.COYOTE_IDLE)
                {
                    mCoyote.animation["Turn_rigth"].enabled = true;
                    mCoyote.animation.Blend("Turn_rigth");
                }

                mRotation += (-lRotationSpeedModified) * aDeltaTime;

                if (mRotation > 0)
                {
                    mRotationComeback = true;
                }
            }

            if (mRotation < -mMaxRotation)
            {
                mRotation = -mMaxRotation;
            }

            mCoyote.animation["Turn_rigth"].time = mCoyote.animation["Turn_rigth"].length * (mRotation / -mMaxRotation);
        }

        // Eases tilt toward zero at the comeback rate. On reaching zero it snaps to exactly 0 and
        // disables that side's clip.
        if (mRotationComeback)
        {
            if (mRotation > 0)
            {
                mRotation += (-lRotationComebackSpeedModified) * aDeltaTime;

                if (mRotation <= 0)
                {
                    mCoyote.animation["Turn_left"].enabled = false;
                    mRotation = 0;
                }

                mCoyote.animation["Turn_left"].time = mCoyote.animation["Turn_left"].length * (mRotation / mMaxRotation);
            }
            else if (mRotation < 0)
            {
                mRotation += lRotationComebackSpeedModified * aDeltaTime;

                if (mRotation >= 0)
                {
                    mCoyote.animation["Turn_rigth"].enabled = false;
                    mRotation = 0;
                }

                mCoyote.animation["Turn_rigth"].time = mCoyote.animation["Turn_rigth"].length * (mRotation / -mMaxRotation);
            }
        }

        // Roll equals the tilt and yaw is minus half of it: tilt 20 gives roll 20 and yaw -10.
        // Pitch is kept for the jump and the bounce.
        mRocket.transform.eulerAngles = new Vector3(mRocket.transform.eulerAngles.x, - mRotation / 2.0f, mRotation);


        if (StatsManager.IsFixedControl())
        {
            mRocket.transform.Translate(new Vector3(mCurrentSpeed * Time.fixedDeltaTime, 0, 0), Space.World);
        }
        else
        {
            mRocket.transform.Translate(new Vector3(mCurrentSpeed * Time.deltaTime, 0, 0), Space.World);
        }
        GameManager.GetInstance().mSpeedEffectObj.transform.position = new Vector3(mRocket.transform.position.x, GameManager.GetInstance().mSpeedEffectObj.transform.position.y, GameManager.GetInstance().mSpeedEffectObj.transform.position.z);
    }

    /// <summary>
    /// Passes the speed fraction along with whether the rocket is currently shrunk below unit x
    /// scale.
    /// </summary>
    public void SetRocketPitch(float aPercentage)
    {
        SoundFXManager.GetInstance().ManageRocketSound(aPercentage, (mRocket.transform.localScale.x < 1.0f));
    }

    public void ShowScissors(bool aIsVisible)
    {
        mScissorsMesh.renderer.enabled = aIsVisible;
    }

    public void ScissorsOutAnimation()
    {
        mScissors.animation.Play("out");
    }

    public void ScissorsCutAnimation()
    {
        mScissors.animation.Play("hit");
    }

    /// <summary>
    /// Disables the emitter on every flame that was found. While mGameStart is set,
    /// RocketFXManagement does not enable them again.
    /// </summary>
    public void StopFXs()
    {
        ParticleEmitter lFXEmitter = null;

        if (mFireFxMain != null)
        {
            lFXEmitter = mFireFxMain.GetComponent<ParticleEmitter>();
            lFXEmitter.enabled = false;
        }

        if (mFireFxLeft01 != null)
        {
            lFXEmitter = mFireFxLeft01.GetComponent<ParticleEmitter>();
            lFXEmitter.enabled = false;
        }

        if (mFireFxLeft02 != null)
        {
            lFXEmitter = mFireFxLeft02.GetComponent<ParticleEmitter>();
            lFXEmitter.enabled = false;
        }

        if (mFireFxLeft03 != null)
        {
            lFXEmitter = mFireFxLeft03.GetComponent<ParticleEmitter>();
            lFXEmitter.enabled = false;
        }

        if (mFireFxLeft04 != null)
        {
            lFXEmitter = mFireFxLeft04.GetComponent<ParticleEmitter>();
            lFXEmitter.enabled = false;
        }

        if (mFireFxRight01 != null)
        {
            lFXEmitter = mFireFxRight01.GetComponent<ParticleEmitter>();
            lFXEmitter.enabled = false;
        }

        if (mFireFxRight02 != null)
        {
            lFXEmitter = mFireFxRight02.GetComponent<ParticleEmitter>();
            lFXEmitter.enabled = false;
        }

        if (mFireFxRight03 != null)
        {
            lFXEmitter = mFireFxRight03.GetComponent<ParticleEmitter>();
            lFXEmitter.enabled = false;
        }

        if (mFireFxRight04 != null)
        {
            lFXEmitter = mFireFxRight04.GetComponent<ParticleEmitter>();
            lFXEmitter.enabled = false;
        }
    }
    #region Setup Rocket With Upgrades

    /// <summary>
    /// Depth-first walk over the rocket: children are handled before their parent. The tag test and
    /// the name chain are separate, so a tagged object can also match a name. In the name chain,
    /// the first matching name wins.
    /// </summary>
    void SetupRocketAccordingToUpgrade(GameObject aObj)
    {
        for (int i = 0; i < aObj.transform.childCount; i++)
        {
            SetupRocketAccordingToUpgrade(aObj.transform.GetChild(i).gameObject);
        }

        if (aObj.tag.CompareTo("Coyote") == 0)
        {
            mCoyote = aObj;
        }

        if (aObj.name.CompareTo("FX_FIRE_MAIN") == 0)
        {
            mFireFxMain = aObj;
        }
        else if (aObj.name.CompareTo("Prop_InstaWinter") == 0)
        {
            mInstaWinter = aObj;
        }
        else if (aObj.name.CompareTo("FX_FIRE_LEFT01") == 0)
        {
            mFireFxLeft01 = aObj;
        }
        else if (aObj.name.CompareTo("FX_FIRE_LEFT02") == 0)
        {
            mFireFxLeft02 = aObj;
        }
        else if (aObj.name.CompareTo("FX_FIRE_LEFT03") == 0)
        {
            mFireFxLeft03 = aObj;
        }
        else if (aObj.name.CompareTo("FX_FIRE_LEFT04") == 0)
        {
            mFireFxLeft04 = aObj;
        }
        else if (aObj.name.CompareTo("FX_FIRE_RIGHT01") == 0)
        {
            mFireFxRight01 = aObj;
        }
        else if (aObj.name.CompareTo("FX_FIRE_RIGHT02") == 0)
        {
            mFireFxRight02 = aObj;
        }
        else if (aObj.name.CompareTo("FX_FIRE_RIGHT03") == 0)
        {
            mFireFxRight03 = aObj;
        }
        else if (aObj.name.CompareTo("FX_FIRE_RIGHT04") == 0)
        {
            mFireFxRight04 = aObj;
        }
        else if (aObj.name.CompareTo("CoyoteMesh") == 0)
        {
            mCoyoteMesh = aObj;
        }
        else if (aObj.name.CompareTo("CoyoteGogglesMesh") == 0)
        {
            mGoggles = aObj;
        }
        else if (aObj.name.CompareTo("Prop_Detonator") == 0)
        {
            mDetonator = aObj;
        }
        else if (aObj.name.CompareTo("RocketShadow") == 0)
        {
            mShadow = aObj;
        }
        else if (string.Compare(aObj.name, 0, "ArmorUpgrade", 0, 5) == 0)
        {
            // Only the first five letters ("Armor") are compared. The level is the two digits
            // right after the twelve-letter prefix, so "ArmorUpgrade03" is level 3 and shows only
            // from armor level 3. Names matched here need those two digits, or Substring or
            // Convert throws.
            int lLevel = Convert.ToInt32(aObj.name.Substring(12, 2), 10);
            if (StatsManager.GetArmorLevel() < lLevel)
            {
                aObj.renderer.enabled = false;
            }
            else
            {
                aObj.renderer.enabled = true;
            }
        }
        else if (string.Compare(aObj.name, 0, "FuelUpgrade", 0, 4) == 0)
        {
            // Same rule with a four-letter check and digits after the eleven-letter prefix,
            // compared against the fuel consumption level.
            int lLevel = Convert.ToInt32(aObj.name.Substring(11, 2), 10);
            if (StatsManager.GetFuelConsumptionLevel() < lLevel)
            {
                aObj.renderer.enabled = false;
            }
            else
            {
                aObj.renderer.enabled = true;
            }
        }
        else if (string.Compare(aObj.name, 0, "SpeedUpgrade", 0, 5) == 0)
        {
            // Same rule with digits after the twelve-letter prefix, compared against the
            // acceleration level.
            int lLevel = Convert.ToInt32(aObj.name.Substring(12, 2), 10);
            if (StatsManager.GetAccelerationLevel() < lLevel)
            {
                aObj.renderer.enabled = false;
            }
            else
            {
                aObj.renderer.enabled = true;
            }
        }
    }

    #endregion

    public GameObject GetRocketObject()
    {
        return mRocket;
    }

    #region Animation functions

    /// <summary>
    /// Desert only, and ignored during the explosion. Shows the detonator and rearms the one-shot
    /// activation sound that the loop plays at 0.8 seconds.
    /// </summary>
    public void PlayRoadblockRemote()
    {
        if (!StatsManager.IsWinterMode() && mCoyoteAnimation != CoyoteAnimation.COYOTE_EXPLODE01)
        {
            mDetonator.renderer.enabled = true;
            mCoyoteAnimation = CoyoteAnimation.COYOTE_ROADBLOCK_REMOTE;
            mCoyote.animation.Play("RoadBlock_remote");

            mIsTrapSoundPlayed = false;
        }
    }

    /// <summary>
    /// Not blocked by any state. Puts the coyote at a fixed world position and stops the ear clip
    /// before the train clip. No loop case ends this state.
    /// </summary>
    public void PlayTrainHit()
    {
        mHandles.renderer.enabled = true;
        mCoyote.transform.position = new Vector3(0f, 0.05f, 8f);
        mCoyoteMesh.renderer.enabled = true;
        mCoyoteAnimation = CoyoteAnimation.COYOTE_TRAIN;
        mCoyote.animation.Stop("Coyote_Ear_Idle");
        mCoyote.animation.Play("Coyote_Train");

        SoundFXManager.GetInstance().PlaySound("CoyoteSlidingGround");
    }

    /// <summary>
    /// Resets the coyote's rotation and turns it 180 degrees about y, restores unit scales and the
    /// mesh, then starts the rubber band clip 0.75 seconds in.
    /// </summary>
    public void PlayRubberbandHit()
    {
        if (mCoyoteAnimation != CoyoteAnimation.COYOTE_EXPLODE01)
        {
            mCoyote.transform.eulerAngles = new Vector3(0, 0, 0);
            mCoyote.transform.Rotate(new Vector3(0, 1, 0), 180);
            mCoyote.transform.localScale = new Vector3(1, 1, 1);
            mCoyoteMesh.renderer.enabled = true;
            mCoyoteMesh.transform.localScale = new Vector3(1, 1, 1);
            mCoyoteAnimation = CoyoteAnimation.COYOTE_RUBBERBAND;
            mCoyote.animation.Play("Coyote_RubberBand");
            mCoyote.animation["Coyote_RubberBand"].time = 0.75f;
        }
    }

    public void PlayBoulderHit()
    {
        if (mCoyoteAnimation != CoyoteAnimation.COYOTE_EXPLODE01)
        {
            mCoyoteAnimation = CoyoteAnimation.COYOTE_BOULDER;
            mCoyote.animation.Play("Coyote_Boulder");
        }
    }

    /// <summary>
    /// Spawns the boom effect above the rocket. The desert loop returns to idle when
    /// Coyote_AlmostCatch ends, and hits are ignored until then.
    /// </summary>
    public void PlayCoyoteAlmostCatch()
    {
        if (mCoyoteAnimation != CoyoteAnimation.COYOTE_EXPLODE01)
        {
            GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FX_LIST.FX_BOOM, mRocket, new Vector3(0.5f, 1.8f, 0.3f), true);
            mCoyoteAnimation = CoyoteAnimation.COYOTE_ALMOST_CATCH;
            mCoyote.animation.Play("Coyote_AlmostCatch");
        }
    }

    /// <summary>
    /// Winter version. Ignored once dying, and the winter loop returns to running when the clip
    /// ends.
    /// </summary>
    public void PlayCoyoteAlmostCatchWinter()
    {
        if (mCoyoteAnimation != CoyoteAnimation.WINTER_DEATH)
        {
            GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged((int)FX_LIST.FX_BOOM, mRocket, new Vector3(0.5f, 1.8f, 0.3f), true);
            mCoyoteAnimation = CoyoteAnimation.WINTER_TRY_TO_CATCH;
            mCoyote.animation.Play("Winter_tryToCatch");
        }
    }

    public void PlayWinterLoop ()
    {
        if (mCoyoteAnimation != CoyoteAnimation.WINTER_DEATH)
        {
            mCoyoteAnimation = CoyoteAnimation.WINTER_ICE_LOOP;
            mCoyote.animation.Play("Winter_IceLoop");
        }
    }

    public void PlayWinterRun()
    {
        if (mCoyoteAnimation != CoyoteAnimation.WINTER_DEATH)
        {
            mCoyoteAnimation = CoyoteAnimation.WINTER_RUN;
            mCoyote.animation.Play("Winter_Run");
        }
    }

    /// <summary>
    /// Called by Jump. The state has no loop handling and ends at landing.
    /// </summary>
    public void PlayCoyoteSpring()
    {
        if (mCoyoteAnimation != CoyoteAnimation.COYOTE_EXPLODE01)
        {
            mCoyoteAnimation = CoyoteAnimation.COYOTE_SPRING;
            mCoyote.animation.Play("Coyote_Ressort");
        }
    }

    public void PlayCoyoteSpringEnd()
    {
        if (mCoyoteAnimation != CoyoteAnimation.COYOTE_EXPLODE01)
        {
            mCoyoteAnimation = CoyoteAnimation.COYOTE_SPRING_END;
            mCoyote.animation.Play("Coyote_RessortFallEnd");
        }
    }

    /// <summary>
    /// Not blocked by any state. The wall end clip plays at quarter speed.
    /// </summary>
    public void PlayCoyoteWallEnd()
    {
        mCoyoteAnimation = CoyoteAnimation.COYOTE_WALL_END;
        mCoyote.animation.Play("Coyote_WallEnd");
        mCoyote.animation["Coyote_WallEnd"].speed = 0.25f;
    }

    /// <summary>
    /// Also the constructor's desert start state. The desert loop's ear blending and detonator
    /// hiding depend on it.
    /// </summary>
    public void PlayCoyoteIdle()
    {
        mCoyoteAnimation = CoyoteAnimation.COYOTE_IDLE;
        mCoyote.animation.Play("idle");
    }

    #endregion

    public void SetBoost(bool aIsOn)
    {
        mBoostFX = aIsOn;
    }

    public float GetAngleRotation()
    {
        return mRotation;
    }

    #region FX Management

    /// <summary>
    /// Updates one flame emitter from speed and boost. Size and emission scale with the speed
    /// fraction, the flame's own x scale and a 0.7 factor, and size also scales with the rocket's x
    /// scale. At half speed with unit scales and no boost, size is 0.07 to 0.105 and emission 5.25
    /// to 7.
    /// </summary>
    private void RocketFXManagement(GameObject aFX, float aSpeedPercent, bool aSetGameStarted)
    {
        if (aFX != null)
        {
            ParticleEmitter lFXEmitter = aFX.GetComponent<ParticleEmitter>();
            ParticleAnimator lFXAnimator = aFX.GetComponent<ParticleAnimator>();

            // Emitters are enabled only before the main flame's first update. After that, enabling
            // is left to other code.
            if (!mGameStart)
            {
                if (aSetGameStarted)
                {
                    mGameStart = true;
                }

                lFXEmitter.enabled = true;

            }

            float lAccelerationSize = 0.0f;
            // Boost adds 0.5 to the size, makes particles live 3 to 3.5 seconds and slows their
            // growth. Otherwise they live 0.5 to 1 second and grow quickly.
            if (mBoostFX)
            {
                lAccelerationSize = 0.5f;

                lFXEmitter.minEnergy = 3.0f;
                lFXEmitter.maxEnergy = 3.5f;

                lFXAnimator.sizeGrow = 1.0f;
            }
            else
            {
                lFXEmitter.minEnergy = 0.5f;
                lFXEmitter.maxEnergy = 1.0f;

                lFXAnimator.sizeGrow = 9.0f;
            }

            lFXEmitter.minSize = (0.2f * aSpeedPercent * aFX.transform.localScale.x * 0.7f + lAccelerationSize) * mRocket.transform.localScale.x;
            lFXEmitter.maxSize = (0.3f * aSpeedPercent * aFX.transform.localScale.x * 0.7f + lAccelerationSize) * mRocket.transform.localScale.x;

            {
                lFXEmitter.minEmission = 15f * aSpeedPercent * aFX.transform.localScale.x * 0.7f;
                lFXEmitter.maxEmission = 20f * aSpeedPercent * aFX.transform.localScale.x * 0.7f;
            }

            Color[] lTempColor = new Color[5];

            // Each colour stop blends linearly: pure normal colour at standstill, pure plasma at
            // full speed, an even mix at half speed.
            lTempColor[0] = mPlasmaColor[0] * (aSpeedPercent) + mNormalColor[0] * (1 - aSpeedPercent);
            lTempColor[1] = mPlasmaColor[1] * (aSpeedPercent) + mNormalColor[1] * (1 - aSpeedPercent);
            lTempColor[2] = mPlasmaColor[2] * (aSpeedPercent) + mNormalColor[2] * (1 - aSpeedPercent);
            lTempColor[3] = mPlasmaColor[3] * (aSpeedPercent) + mNormalColor[3] * (1 - aSpeedPercent);
            lTempColor[4] = mPlasmaColor[4] * (aSpeedPercent) + mNormalColor[4] * (1 - aSpeedPercent);


            lFXAnimator.colorAnimation = lTempColor;
        }
    }

    #endregion

    #region Jump Mechanic

    /// <summary>
    /// Starts a jump that the desert loop integrates each frame. mWentHigh is cleared so landing
    /// waits until height 7 is passed again.
    /// </summary>
    public void Jump()
    {
        mWentHigh = false;

        mJumping = true;
        mVelocity = 13.0f;
        PlayCoyoteSpring();
    }

    #endregion

    #endregion
}
