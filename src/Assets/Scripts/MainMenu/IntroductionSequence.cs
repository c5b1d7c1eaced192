/*
 * Drives the crossbow launch intro as a per-frame state machine: the owner calls Update each frame
 * and reads GetState to learn when the sequence reaches END. Three slider stops are read from the
 * IntroductionGUI. Red (value 0) skips a stop, while yellow (1) or green (2) arms the crossbow one
 * notch through IncrementArbaletStatus and waits for the launcher animation. A road runner
 * run-past follows, then a last GUI input fires the launch, whose tier comes from GetSpeedBonus. A
 * good launch shakes the camera and pushes speed into the road manager before handing over to the
 * second camera; a bad one plays fail animations and loads the result level.
 */
using UnityEngine;

public class IntroductionSequence
{
    private Camera mCamera;
    private Camera mCameraToSwitchTo;
    private GameObject mCoyote;
    private GameObject mCoyoteLauncher;
    private GameObject mRoadRunner;
    private GameObject mLauncherSprite;
    /// <summary>
    /// Static, so every instance shares one current state; each constructor call resets it to
    /// INTRODUCTION and GetState reads the shared value.
    /// </summary>
    private static State mSequence;
    /// <summary>
    /// Taken from mCamera in the constructor; it supplies the three slider values and the
    /// mReadyForNextStep flag, which this class clears each time it consumes an input.
    /// </summary>
    private IntroductionGUI mIntroductionGUI;
    /// <summary>
    /// Set only when a launch tier of 2 to 6 fires, and exposed through IsEngineMustWork.
    /// </summary>
    private bool mEngineMustWork;
    private bool mFailCoyoteBacked = false;

    /// <summary>
    /// Counts seconds in the second fail step; at 2 the result level loads.
    /// </summary>
    private float mIntroductionFailedTimer;

    public enum State
    {
        INTRODUCTION,
        SWITCH_TO_CAMERA,
        INPUT_BUTTON1,
        INPUT_BUTTON1_WAIT,
        INPUT_BUTTON2,
        INPUT_BUTTON2_WAIT,
        INPUT_BUTTON3,
        INPUT_BUTTON3_WAIT,
        INPUT_RR_MOVE,
        INPUT_RR_JUMP,
        INPUT_RR_LEAVE,
        WAIT_ZOOM,
        INPUT_START,
        BOOST,
        END        
    }

    /// <summary>
    /// Fed to Log10 in LerpToMainCamera; starting at 1 makes the first interpolation factor 0.
    /// </summary>
    private float mTransitionPercentage = 1;
    /// <summary>
    /// Flips on each CameraShake call, so frames alternate between applying an offset and undoing
    /// it.
    /// </summary>
    private bool mShake = true;

    /// <summary>
    /// Spawns the launcher, snaps the coyote, road runner and camera to named anchors on it, and
    /// starts a 2 second camera ease from CameraSnap to CameraSnapTo.
    /// </summary>
    public IntroductionSequence(Camera aCamera, Camera aCameraToSwitchTo, GameObject aCoyote, GameObject aRoadRunner, GameObject aCoyoteLauncher, GameObject aLauncherSprite)
    {
        mSequence = State.INTRODUCTION;
        mCamera = aCamera;
        mCameraToSwitchTo = aCameraToSwitchTo;
        mCamera.enabled = true;
        mCoyote = aCoyote;
        mRoadRunner = aRoadRunner;
        mCoyoteLauncher = aCoyoteLauncher;
        mLauncherSprite = aLauncherSprite;

        // The field ends up holding this spawned copy rather than the passed prefab, so every
        // later Find, animation and Destroy call acts on the copy.
        mCoyoteLauncher = (GameObject)Object.Instantiate(aCoyoteLauncher);
        // When a first environment object exists, launcher and camera become its children and move
        // with it; otherwise both stay unparented.
        GameObject envObj = GameManager.GetInstance().GetRoadManager().GetFirstEnvObj();
        if (envObj != null)
        {
            mCoyoteLauncher.transform.parent = envObj.transform;
            mCamera.transform.parent = envObj.transform;
        }

        // Named child transforms act as anchors; if a name is absent, Find returns null and
        // reading its position throws.
        mCoyote.transform.position = mCoyoteLauncher.transform.Find("Dummy01").position;
        mRoadRunner.transform.position = mCoyoteLauncher.transform.Find("RoadRunnerSnapStart").position;

        mIntroductionGUI = mCamera.GetComponent<IntroductionGUI>();

        mCamera.transform.position = mCoyoteLauncher.transform.Find("CameraSnap").position;
        mCamera.transform.eulerAngles = mCoyoteLauncher.transform.Find("CameraSnap").eulerAngles;
        mIntroductionFailedTimer = 0f;

        CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mCoyoteLauncher.transform.Find("CameraSnapTo"), new Vector3(0f,0f,0f), 2f, false, false);
    }

    /// <summary>
    /// Speed targets for the three launch tiers, picked in INPUT_START and applied during BOOST.
    /// </summary>
    static float SMALL_BOOST_SPEED = 200f;
    static float MEDIUM_BOOST_SPEED = 200f;
    static float BIG_BOOST_SPEED = 200f;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private Vector2 tempCameraShake;
    private Quaternion mStartOrientation;
    private Quaternion mEndOrientation;
    /// <summary>
    /// Progress from 0 to 1 for the road runner's two lerps; it is reset to 0 before the leave
    /// phase.
    /// </summary>
    private float mTransitionPercentage2 = 0;
    /// <summary>
    /// Step of the fail branch in BOOST: 0 plays fail animations, 1 waits and then loads the result
    /// level, any later value moves the coyote along the road.
    /// </summary>
    private int mFailCurrentSequence = 0;



    /// <summary>
    /// Reused seconds counter: the 2 second intro wait, then reset to 0 at launch and compared with
    /// 1 second in BOOST.
    /// </summary>
    private float mTimer;

    //Arbalete status
    private int mCurrentArbaletStatus = 0;
    /// <summary>
    /// Speed handed to the road manager by SetSpeedBoost; the explode path sets it to 100 without
    /// calling SetSpeedBoost.
    /// </summary>
    private float mSpeedBoost = 0f;
    private float mSpeedBoostTarget;
    /// <summary>
    /// Keeps BeepBeep to a single play, since the Flee time check stays true on later frames.
    /// </summary>
    private bool mPlayedRRBeep = false;
    /// <summary>
    /// Shake radius chosen by tier: 0.5 big, 0.2 medium, 0.1 small.
    /// </summary>
    private float mShakeValue = 0f;

    /// <summary>
    /// Advances by at most one state per call. INTRODUCTION uses aDeltaTime, while the later timed
    /// states read Time.deltaTime directly.
    /// </summary>
    public void Update(float aDeltaTime)
    {

        switch (mSequence)
        {
            // The coyote is pinned to the launcher's Dummy01 anchor each frame, here and in every
            // state where the launcher may animate.
            case State.INTRODUCTION:
                mCoyote.transform.position = mCoyoteLauncher.transform.Find("Dummy01").position;
                // After 2 seconds the first slider starts, with its looping sound.
                mTimer += aDeltaTime;
                if (mTimer >= 2f)
                {
                    mSequence = State.INPUT_BUTTON1;
                    SoundFXManager.GetInstance().PlaySoundLooping("SliderSliding");
                    mIntroductionGUI.GoToNextStep();
                    mIntroductionGUI.mReadyForNextStep = false;
                }
            break;

          
            case State.INPUT_BUTTON1:
                mCoyote.transform.position = mCoyoteLauncher.transform.Find("Dummy01").position;
                    // Consumes the GUI's input flag; clearing it makes the next step wait for a
                    // fresh input.
                    if (mIntroductionGUI.mReadyForNextStep)
                    {
                        SoundFXManager.GetInstance().StopSound("SliderSliding");
                        mIntroductionGUI.mReadyForNextStep = false;
                        mIntroductionGUI.GoToNextStep();
                        switch (mIntroductionGUI.GetButton1Value())
                        {
                            // Red leaves no arming animation to wait for, so the GUI advances a
                            // second time and the second slider starts at once.
                            case 0:
                                {
                                    SoundFXManager.GetInstance().PlaySound("SliderStopRed");
                                    mIntroductionGUI.GoToNextStep();

                                    mSequence = State.INPUT_BUTTON2;
                                    SoundFXManager.GetInstance().PlaySoundLooping("SliderSliding");
                                }
                                break;
                            // Yellow and green both arm one notch; the wait state then watches the
                            // sling animation that IncrementArbaletStatus started.
                            case 1:
                                {
                                    SoundFXManager.GetInstance().PlaySound("SliderStopYellow");
                                    IncrementArbaletStatus();
                                    mSequence = State.INPUT_BUTTON1_WAIT;
                                }
                                break;
                            case 2:
                                {
                                    SoundFXManager.GetInstance().PlaySound("SliderStopGreen");
                                    IncrementArbaletStatus();
                                    mSequence = State.INPUT_BUTTON1_WAIT;
                                }
                                break;
                        }
                    }
            break;
            case State.INPUT_BUTTON1_WAIT:
                mCoyote.transform.position = mCoyoteLauncher.transform.Find("Dummy01").position;
                // Once the sling animation stops, the GUI advances and the second slider begins.
                if (!mCoyoteLauncher.animation.isPlaying)
                {
                    mIntroductionGUI.GoToNextStep();

                    mSequence = State.INPUT_BUTTON2;
                    SoundFXManager.GetInstance().PlaySoundLooping("SliderSliding");
                    mIntroductionGUI.mReadyForNextStep = false;
                }
            break;
            // Same flow as the first slider, leading to the third.
            case State.INPUT_BUTTON2:
                mCoyote.transform.position = mCoyoteLauncher.transform.Find("Dummy01").position;
                if (mIntroductionGUI.mReadyForNextStep)
                {
                    mIntroductionGUI.mReadyForNextStep = false;
                    SoundFXManager.GetInstance().StopSound("SliderSliding");
                    mIntroductionGUI.GoToNextStep();
                    switch (mIntroductionGUI.GetButton2Value())
                    {
                        case 0:
                            {
                                SoundFXManager.GetInstance().PlaySound("SliderStopRed");
                                mIntroductionGUI.GoToNextStep();
                                mSequence = State.INPUT_BUTTON3;
                                SoundFXManager.GetInstance().PlaySoundLooping("SliderSliding");
                            }
                            break;
                        case 1:
                            {
                                SoundFXManager.GetInstance().PlaySound("SliderStopYellow");
                                IncrementArbaletStatus();
                                mSequence = State.INPUT_BUTTON2_WAIT;
                            }
                            break;
                        case 2:
                            {
                                SoundFXManager.GetInstance().PlaySound("SliderStopGreen");
                                IncrementArbaletStatus();
                                mSequence = State.INPUT_BUTTON2_WAIT;
                            }
                            break;
                    }
                }
            break;
            case State.INPUT_BUTTON2_WAIT:
                mCoyote.transform.position = mCoyoteLauncher.transform.Find("Dummy01").position;
                if (!mCoyoteLauncher.animation.isPlaying)
                {
                    mIntroductionGUI.GoToNextStep();
                    mSequence = State.INPUT_BUTTON3;
                    SoundFXManager.GetInstance().PlaySoundLooping("SliderSliding");
                    mIntroductionGUI.mReadyForNextStep = false;
                }
            break;
            case State.INPUT_BUTTON3:
                mCoyote.transform.position = mCoyoteLauncher.transform.Find("Dummy01").position;
                if (mIntroductionGUI.mReadyForNextStep)
                {
                    mIntroductionGUI.GoToNextStep();
                    mIntroductionGUI.mReadyForNextStep = false;
                    SoundFXManager.GetInstance().StopSound("SliderSliding");

                    // Unlike the first two sliders, every result here also pulls the camera back
                    // to CameraSnapStart over 0.5 seconds for the road runner scene.
                    switch (mIntroductionGUI.GetButton3Value())
                    {
                        // Red skips both the arming and the wait state.
                        case 0:
                            {
                                SoundFXManager.GetInstance().PlaySound("SliderStopRed");
                                mSequence = State.INPUT_RR_MOVE;

                                CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mCoyoteLauncher.transform.Find("CameraSnapStart"), 
                                    new Vector3(0f,0f,0f), 0.5f, false , false);
                            }
                            break;
                        case 1:
                            {
                                SoundFXManager.GetInstance().PlaySound("SliderStopYellow");
                                IncrementArbaletStatus();
                                mSequence = State.INPUT_BUTTON3_WAIT;

                                CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mCoyoteLauncher.transform.Find("CameraSnapStart"),
                                    new Vector3(0f, 0f, 0f), 0.5f, false, false);
                            }
                            break;
                        case 2:
                            {
                                SoundFXManager.GetInstance().PlaySound("SliderStopGreen");
                                IncrementArbaletStatus();
                                mSequence = State.INPUT_BUTTON3_WAIT;


                                CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mCoyoteLauncher.transform.Find("CameraSnapStart"),
                                    new Vector3(0f, 0f, 0f), 0.5f, false, false);
                            }
                            break;
                    }
                }
            break;
            // Waits for the third sling animation while the camera move started above runs.
            case State.INPUT_BUTTON3_WAIT:
                mCoyote.transform.position = mCoyoteLauncher.transform.Find("Dummy01").position;
                if (!mCoyoteLauncher.animation.isPlaying)
                {
                    mSequence = State.INPUT_RR_MOVE;
                }
            break;
            case State.INPUT_RR_MOVE:

                // Progress grows by 2 per second, so the run from RoadRunnerSnapStart to
                // RoadRunnerSnapEnd takes about 0.5 seconds; past 1, Lerp clamps at the end point.
                mTransitionPercentage2 += 2 * Time.deltaTime;
                mRoadRunner.transform.position = Vector3.Lerp(mCoyoteLauncher.transform.Find("RoadRunnerSnapStart").position,
                    mCoyoteLauncher.transform.Find("RoadRunnerSnapEnd").position, mTransitionPercentage2);

                // From halfway on, on any frame with no camera move running, the launcher sprite
                // is destroyed and the camera heads over 0.7 seconds to offset (-3, 2, -5) from
                // the road runner's end anchor.
                if (mTransitionPercentage2 >= 0.5f && CameraUtilsHolder.GetInstance().IsZoomActive() == false)
                {
                    Object.Destroy(mLauncherSprite);
                    CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mCoyoteLauncher.transform.Find("RoadRunnerSnapEnd"),
                        new Vector3(-3f,2f,-5f), 0.7f, false, false);
                }

                // At the end point the Flee animation starts, and the jump state watches it.
                if (mTransitionPercentage2 >= 1f)
                {
                    mSequence = State.INPUT_RR_JUMP;
                    mRoadRunner.animation.Play("Flee");
                }
            break;
            case State.INPUT_RR_JUMP:

                // BeepBeep plays once, 0.2 seconds into Flee.
                if (mRoadRunner.animation["Flee"].time >= 0.2f && !mPlayedRRBeep)
                {
                    mPlayedRRBeep = true;
                    SoundFXManager.GetInstance().PlaySound("BeepBeep");
                }

                // When Flee finishes, effect 21 spawns on the road runner, the boost sound plays
                // and progress resets for the leave lerp.
                if (!mRoadRunner.animation.isPlaying)
                {
                    GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(21, mRoadRunner, new Vector3(0, 0, 0), false); //Spawn RR particles
                    SoundFXManager.GetInstance().PlaySound("RoadRunnerSpeedBoost");
                    mSequence = State.INPUT_RR_LEAVE;
                    mTransitionPercentage2 = 0f;
                }
            break;
            case State.INPUT_RR_LEAVE:
                // Moves toward the fixed world point (0, 0, 100). Progress is read before it
                // grows, so the first frame sits exactly at RoadRunnerSnapEnd, and the move lasts
                // about 0.5 seconds.
                mRoadRunner.transform.position = Vector3.Lerp(mCoyoteLauncher.transform.Find("RoadRunnerSnapEnd").position,
                        new Vector3(0f, 0f, 100), mTransitionPercentage2);
                mTransitionPercentage2 += 2 * Time.deltaTime;

                // Once the road runner is gone, the camera returns to CameraSnapStart over 0.7
                // seconds.
                if (mTransitionPercentage2 >= 1f)
                {
                    CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mCoyoteLauncher.transform.Find("CameraSnapStart"), 
                        new Vector3(0f,0f,0f), 0.7f, false, false);
                    mSequence = State.WAIT_ZOOM;
                }
            break;
            case State.WAIT_ZOOM:
                // Only after that camera move ends does the GUI switch to launch mode and accept
                // the final input.
                if (CameraUtilsHolder.GetInstance().IsZoomActive() == false)
                {
                    mIntroductionGUI.switchToLaunchMode();
                    mSequence = State.INPUT_START;
                    mIntroductionGUI.mReadyForNextStep = false;
                }
            break;
            case State.INPUT_START:
                mCoyote.transform.position = mCoyoteLauncher.transform.Find("Dummy01").position;
                if (mIntroductionGUI.mReadyForNextStep)
                {
                    mIntroductionGUI.mReadyForNextStep = false;
                    mIntroductionGUI.GoToNextStep();
                    mSequence = State.BOOST;
               
                    mTimer = 0f;
                    // Worked tiers, taking slider values of 0 to 2: (2, 2, 2) gives 6, big; (2, 2,
                    // 0) gives 4, medium; (1, 1, 0) gives 2, small. (2, 0, 0) has two reds, so
                    // GetSpeedBonus returns 0 and the explode path runs.
                    switch (GetSpeedBonus())
                    {
                            case 6:
                                mEngineMustWork = true;
                                mCoyoteLauncher.animation.Play("Arbalete_Throw03");
                                SoundFXManager.GetInstance().PlaySound("ArbaletLaunch");
                                GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(2, mCoyoteLauncher, new Vector3(0, 0, 0), true); //Spawn nitro smoke

                                PowerUpManager.GetInstance().AddActivePower(PowerUpManager.PowerType.MEGA_BOOST, 3f);
                                mSpeedBoostTarget = BIG_BOOST_SPEED;

                                mShakeValue = 0.5f;
                            break;
                            case 4:
                            case 5:
                                mEngineMustWork = true;
                                mCoyoteLauncher.animation.Play("Arbalete_Throw02");
                                SoundFXManager.GetInstance().PlaySound("ArbaletLaunch");
                                GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(11, mCoyoteLauncher, new Vector3(0, 0, 0), true); //Spawn nitro smoke

                                PowerUpManager.GetInstance().AddActivePower(PowerUpManager.PowerType.SPEED_BOOST, 3f);
                                mSpeedBoostTarget = MEDIUM_BOOST_SPEED;

                                mShakeValue = 0.2f;
                            break;
                            case 2:
                            case 3:
                               mSpeedBoostTarget = SMALL_BOOST_SPEED;
                                mEngineMustWork = true;
                                mCoyoteLauncher.animation.Play("Arbalete_Throw01");
                                SoundFXManager.GetInstance().PlaySound("ArbaletLaunch");

                                mShakeValue = 0.1f;
                            break;
                        // Reached on 0 or any sum the cases do not list; mEngineMustWork stays
                        // false here.
                        default:
                            //Arbalete Explode
                               SoundFXManager.GetInstance().PlaySound("ArbaletExplode");
                                mSpeedBoost = 100f;
                                // The camera pulls out around the launcher to offset (5, 3, 0)
                                // over 0.5 seconds.
                                CameraUtilsHolder.GetInstance().MoveToOut(mCamera, mCoyoteLauncher.transform, new Vector3(5f, 3f, 0f), 0.5f, true, true);
                            break;
                    }
                }
            break;
            case State.BOOST:

                mTimer += Time.deltaTime;

                // The tier is recomputed from the GUI on every frame rather than stored at launch.
                switch (GetSpeedBonus())
                {
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                        // Shake alternates offset and undo per frame; the road speed is set every
                        // frame and player control stays off.
                        CameraShake(mShakeValue);

                        // With a factor of 1, Lerp returns mSpeedBoostTarget.
                        mSpeedBoost = Mathf.Lerp(0f, mSpeedBoostTarget, 1f);
                        SetSpeedBoost();
                        
                        // After 1 second of boost the camera moves to the second camera's
                        // transform over 1.5 seconds, and the next frame destroys the launcher.
                        if (mTimer >= 1f)
                        {
                            CameraUtilsHolder.GetInstance().MoveToOut(mCamera, mCameraToSwitchTo.transform, new Vector3(0f, 0f, 0f), 1.5f, false,true);
                            mSequence = State.SWITCH_TO_CAMERA;
                        }
                    break;
                    default:

                        switch (mFailCurrentSequence)
                        {
                            case 0:

                                if (mFailCoyoteBacked == false)
                                {
                                    mFailCoyoteBacked = true;
                                }
                                GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().animation.Play("Coyote_ArbFail");
                                mCoyoteLauncher.animation.Play("Arbalete_Fail");
                        
                                    // Both fail animations are played every frame. The step
                                    // advances once Arbalete_Fail's time reaches 1.5 seconds,
                                    // switching to fail music and spawning effect 1 on the rocket
                                    // object at offset (0, 1, -1.5).
                                    if (mCoyoteLauncher.animation["Arbalete_Fail"].time < 1.5f)
                                    {
                                        //Do nothing
                                    }
                                    else
                                    {
                                        GameManager.GetInstance().SetFailMusic();
                                        mFailCurrentSequence++;
                                        GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, GameManager.GetInstance().GetCoyoteManager().GetRocketObject(), new Vector3(0, 1f, -1.5f), true); //Spawn bomb shader
                                    }
                                    break;
                            case 1:
                                
                                // Two seconds later the result level loads; the step then advances
                                // so the load is requested only once.
                                mIntroductionFailedTimer += Time.deltaTime;

                                if (mIntroductionFailedTimer >= 2f)
                                {
                                    GameManager.GetInstance().LoadLevel("EndRaceResult");
                                    mFailCurrentSequence++;
                                }
                            break;
                            // After the load request, the road manager keeps moving the coyote
                            // each frame.
                            default:
                                GameManager.GetInstance().GetRoadManager().TranslateGameObject(mCoyote, Time.deltaTime);

                            break;
                        }
                    break;

                }
            break;
            case State.SWITCH_TO_CAMERA:

                // Destroying the launcher clone also removes its anchor children, so no later
                // state may call Find on it.
                Object.Destroy(mCoyoteLauncher);
                mSequence = State.END;
            break;
        }
    }


    public State GetState()
    {
        return mSequence;
    }

    /// <summary>
    /// Counts reds (value 0) across the three sliders. Two or more reds give 0; otherwise the three
    /// values are summed. With values of 0 to 2, a non-zero result is 2 to 6; for example (0, 1, 2)
    /// and (1, 1, 1) both give 3.
    /// </summary>
    public int GetSpeedBonus()
    {
        int lNumberOfTimesInRedZone = 0;

        if (mIntroductionGUI.GetButton1Value() == 0)
        {
            lNumberOfTimesInRedZone++;
        }

        if (mIntroductionGUI.GetButton2Value() == 0)
        {
            lNumberOfTimesInRedZone++;
        }

        if (mIntroductionGUI.GetButton3Value() == 0)
        {
            lNumberOfTimesInRedZone++;
        }

        if (lNumberOfTimesInRedZone > 1)
        {
            return 0;
        }
        else
        {
            return mIntroductionGUI.GetButton1Value() + mIntroductionGUI.GetButton2Value() + mIntroductionGUI.GetButton3Value();
        }
    }

    /// <summary>
    /// Eases the camera from startPosition and mStartOrientation to endPosition and
    /// mEndOrientation, using log10 of a counter that starts at 1 and gains 15 per second. The
    /// factor is 0 at first and reaches 1 when the counter hits 10, after (10 - 1) / 15 = 0.6
    /// seconds, and the state then becomes END. Because log10 climbs fastest early on, the move
    /// starts quickly and slows down.
    /// </summary>
    public void LerpToMainCamera(float aDeltaTime)
    {
        float log = Mathf.Log10(mTransitionPercentage);

        //Rotate the camera
        mCamera.transform.rotation = Quaternion.Lerp(mStartOrientation, mEndOrientation, log);

        //Translate the camera
        mCamera.transform.position = Vector3.Lerp(startPosition, endPosition, log);
        mTransitionPercentage += 15 * aDeltaTime;

        if (log >= 1f)
        {
            mSequence = State.END;
        }
    }

    /// <summary>
    /// Counts of 0 to 2 play the matching sling animation (01, 02, 03) plus the coyote's interact
    /// animation; from a count of 3 on, only the arming sound plays. The counter only ever
    /// increases, so three non-red sliders arm all three notches.
    /// </summary>
    public void IncrementArbaletStatus()
    {
        switch (mCurrentArbaletStatus)
        {
            case 0:
                mCoyoteLauncher.animation.Play("Arbalete_Sling01");
                GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().animation.Play("Coyote_InteractArb");
            break;
            case 1:
                mCoyoteLauncher.animation.Play("Arbalete_Sling02");
                GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().animation.Play("Coyote_InteractArb");
            break;
            case 2:
                mCoyoteLauncher.animation.Play("Arbalete_Sling03");
                GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().animation.Play("Coyote_InteractArb");
            break;
        }
        SoundFXManager.GetInstance().PlaySound("ArbaletArming");
        mCurrentArbaletStatus++;
    }

    /// <summary>
    /// Pushes mSpeedBoost as the road speed and takes control away from the coyote.
    /// </summary>
    private void SetSpeedBoost()
    {
        GameManager.GetInstance().GetRoadManager().SetCurrentSpeed(mSpeedBoost);
        GameManager.GetInstance().GetCoyoteManager().SetControl(false);
    }

    /// <summary>
    /// One call translates the camera by a random offset inside a circle of radius aIntensity in
    /// its local plane; the next translates by the negated offset, cancelling it. For example,
    /// (0.3, -0.1) is followed by (-0.3, 0.1).
    /// </summary>
    private void CameraShake(float aIntensity)
    {
        if (mShake == true)
        {
            Vector2 lShakeValue = Random.insideUnitCircle * aIntensity;
            tempCameraShake = lShakeValue * -1f;
            mCamera.transform.Translate(new Vector3(lShakeValue.x, lShakeValue.y, 0f));
            mShake = false;
        }
        else
        {
            mCamera.transform.Translate(new Vector3(tempCameraShake.x, tempCameraShake.y, 0f));
            mShake = true;
        }
    }

    /// <summary>
    /// True once a launch of tier 2 to 6 has fired.
    /// </summary>
    public bool IsEngineMustWork()
    {
        return mEngineMustWork;
    }
}
