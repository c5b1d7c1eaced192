/*
 * Runs an options screen. Start reads quality, sound effects and music settings from StatsManager,
 * marks the matching radio buttons, and picks winter or sand scenery. Update moves the camera
 * through a small state machine of CameraUtilsHolder moves. OnGUI draws the panel in a group that
 * follows the projected position of a panel child. Choices stay in local fields until the back
 * button or Space saves them with SetOptionsSettings and fades to "MainMenu". The reset button
 * opens a confirmation popup; Yes resets progression and starts mPopupTime, which Update counts up
 * until it closes the popup.
 */
using UnityEngine;
using System;

public class OptionsGUI : MonoBehaviour {

    
    public GameObject mPanel;
    public Camera mCamera;

    public Texture mBackground;
    public Texture mBGOptions;
    public Texture mTitleOptions;

    public GUIStyle customButtonBack;
    public GUIStyle customButtonRadio;
    public GUIStyle customButtonRadioSelected;
    public GUIStyle customButtonBackWinter;

    public GUIStyle mButtonReset;
    public GUIStyle mButtonResetWinter;

    /// <summary>
    /// Per-button styles that also show the radio state. A click sets the clicked button to
    /// customButtonRadioSelected and its siblings in the same group back to customButtonRadio.
    /// </summary>
    GUIStyle mLowQualityStyle;
    GUIStyle mMediumQualityStyle;
    GUIStyle mHighQualityStyle;
    GUIStyle mSoundOffStyle;
    GUIStyle mSoundOnStyle;
    GUIStyle mMusicOffStyle;
    GUIStyle mMusicOnStyle;

    /// <summary>
    /// Working copies of the settings. Clicks change only these fields; StatsManager is written
    /// only when the back button or Space is pressed in state 2.
    /// </summary>
    StatsManager.QualityMode mQuality;
    bool mSoundOn;
    bool mMusicOn;

	/// <summary>
	/// Offsets added to the projected screen position of the "Instruction1" child to place the
	/// 688x375 options group.
	/// </summary>
	private static int GROUP_OFFSET_Y = -70;
	private static int GROUP_OFFSET_X = -60;

	/// <summary>
	/// Camera state: 0 places the camera at CameraStart and moves toward CameraArrives, 1 waits and
	/// then moves to CameraSnap, 2 is idle and interactive, 3 waits and then moves to CameraEnd,
	/// and 4 waits half a second, shifts the panel and returns to 1.
	/// </summary>
	int mState;
	/// <summary>
	/// Counts seconds only in state 4. States 0, 1 and 3 reset it to zero when they advance.
	/// </summary>
	float mMoveTimer;

    /// <summary>
    /// mPopupTime of zero means the popup asks for confirmation. A value above zero means progress
    /// was just reset and the done notice is showing; Update counts it up to 1.5 seconds.
    /// </summary>
    bool mPopupIsOn;
    float mPopupTime;

    //Winter mode
    public Material mWinterSkybox;
    public Material mWinterGround;
    public Material mSandSkybox;
    public Material mSandGround;

    public GameObject mSceneWinter;
    public GameObject mSceneGround;

    public GUIStyle customLabelStyle12;

    public Texture mPopUpBG;
    public Texture mPopUpLeft;
    public Texture mPopUpMiddle;
    public Texture mPopUpRight;
    public Texture mPopUpTitleWarning;

    public GUIStyle customButtonYes;
    public GUIStyle customButtonNo;

    public Texture mBGColorPanel;

	void Start ()
	{
        mPopupIsOn = false;
        mPopupTime = 0;

		// Snaps the camera to CameraSnap right away. On the first Update, state 0 moves it to
		// CameraStart, so this position lasts about one frame.
		Transform snapCamera = mPanel.transform.Find ("CameraSnap");
		mCamera.transform.position = snapCamera.position;

		Transform lookAtCamera = mPanel.transform.Find ("CameraLookAt");
		
        mQuality = StatsManager.GetQualitySetting();
        mSoundOn = StatsManager.GetSoundFXSetting();
        mMusicOn = StatsManager.GetMusicSetting();

        mLowQualityStyle = customButtonRadio;
        mMediumQualityStyle = customButtonRadio;
        mHighQualityStyle = customButtonRadio;

        mSoundOffStyle = customButtonRadio;
        mSoundOnStyle = customButtonRadio;

        mMusicOffStyle = customButtonRadio;
        mMusicOnStyle = customButtonRadio;

        // A quality value other than LOW, MEDIUM or HIGH leaves all three quality buttons
        // unselected.
        switch (mQuality)
        {
            case StatsManager.QualityMode.LOW:
                {
                    mLowQualityStyle = customButtonRadioSelected;
                } break;
            case StatsManager.QualityMode.MEDIUM:
                {
                    mMediumQualityStyle = customButtonRadioSelected;
                } break;
            case StatsManager.QualityMode.HIGH:
                {
                    mHighQualityStyle = customButtonRadioSelected;
                } break;
        }

        if (mSoundOn == true)
        {
            mSoundOnStyle = customButtonRadioSelected;
        }
        else
        {
            mSoundOffStyle = customButtonRadioSelected;
        }

        if (mMusicOn == true)
        {
            mMusicOnStyle = customButtonRadioSelected;
        }
        else
        {
            mMusicOffStyle = customButtonRadioSelected;
        }

        // Winter mode shows the extra winter scene renderer and swaps the ground material and the
        // global skybox. OnGUI checks the same flag to pick the back and reset button styles.
        if (StatsManager.IsWinterMode() == true)
        {
            mSceneWinter.transform.gameObject.renderer.enabled = true;
            mSceneGround.transform.gameObject.renderer.materials = new Material[] { mWinterGround };
            RenderSettings.skybox = mWinterSkybox;
        }
        else
        {
            mSceneWinter.transform.gameObject.renderer.enabled = false;
            mSceneGround.transform.gameObject.renderer.materials = new Material[] { mSandGround };
            RenderSettings.skybox = mSandSkybox;
        }
	}

	void OnGUI ()
	{
		// The group is re-anchored every GUI pass, so the options follow the panel while the
		// camera moves. For a screen position of (400, 300), the group starts at x = 400 - 60 =
		// 340 and y = -300 + 375 - 70 = 5.
		Transform nextButton = mPanel.transform.Find ("Instruction1");
		Vector2 screenPos = mCamera.WorldToScreenPoint (nextButton.position);

		Rect groupRect = new Rect(screenPos.x+GROUP_OFFSET_X, -screenPos.y+(375)+GROUP_OFFSET_Y, 688.0f, 375.0f);

		GUI.BeginGroup (groupRect);

        Rect mBGOptionsRect = new Rect(74, 90, 412, 198);
        GUI.DrawTexture(mBGOptionsRect, mBGOptions);
       
        Rect mTitleOptionsRect = new Rect(210, 52, 140, 28);
        GUI.DrawTexture(mTitleOptionsRect, mTitleOptions);

        Rect mLowQualityButtonRect = new Rect (305, 118, 40, 40);
		// GUI.Button runs first, so the button is still drawn, but its click is ignored while a
		// camera zoom is active.
		if (GUI.Button (mLowQualityButtonRect, "", mLowQualityStyle) && !CameraUtilsHolder.GetInstance ().IsZoomActive ())
		{
            mQuality = StatsManager.QualityMode.LOW;
            mLowQualityStyle = customButtonRadioSelected;
            mMediumQualityStyle = customButtonRadio;
            mHighQualityStyle = customButtonRadio;
		}

        Rect mMediumQualityButtonRect = new Rect(365, 118, 40, 40);
        if (GUI.Button(mMediumQualityButtonRect, "", mMediumQualityStyle) && !CameraUtilsHolder.GetInstance().IsZoomActive())
        {
            mQuality = StatsManager.QualityMode.MEDIUM;
            mLowQualityStyle = customButtonRadio;
            mMediumQualityStyle = customButtonRadioSelected;
            mHighQualityStyle = customButtonRadio;
        }

        Rect mHighQualityButtonRect = new Rect(425, 118, 40, 40);
        if (GUI.Button(mHighQualityButtonRect, "", mHighQualityStyle) && !CameraUtilsHolder.GetInstance().IsZoomActive())
        {
            mQuality = StatsManager.QualityMode.HIGH;
            mLowQualityStyle = customButtonRadio;
            mMediumQualityStyle = customButtonRadio;
            mHighQualityStyle = customButtonRadioSelected;
        }

        
        // Sound and music use the same two-button radio pattern as quality: one button writes
        // false, the other writes true.
        Rect mSoundOffRect = new Rect(338, 184, 40, 40);

        if (GUI.Button(mSoundOffRect, "", mSoundOffStyle) && !CameraUtilsHolder.GetInstance().IsZoomActive()) {
            mSoundOn = false;
            mSoundOnStyle = customButtonRadio;
            mSoundOffStyle = customButtonRadioSelected;
        }

        Rect mSoundOnRect = new Rect(398, 184, 40, 40);
        if (GUI.Button(mSoundOnRect, "", mSoundOnStyle) && !CameraUtilsHolder.GetInstance().IsZoomActive()) {
            mSoundOn = true;
            mSoundOnStyle = customButtonRadioSelected;
            mSoundOffStyle = customButtonRadio;
        }

        Rect mMusicOffRect = new Rect(338, 250, 40, 40);
        if (GUI.Button(mMusicOffRect, "", mMusicOffStyle) && !CameraUtilsHolder.GetInstance().IsZoomActive()) {
            mMusicOn = false;
            mMusicOffStyle = customButtonRadioSelected;
            mMusicOnStyle = customButtonRadio;
        }

        Rect mMusicOnRect = new Rect(398, 250, 40, 40);
        if (GUI.Button(mMusicOnRect, "", mMusicOnStyle) && !CameraUtilsHolder.GetInstance().IsZoomActive()) {
            mMusicOn = true;
            mMusicOffStyle = customButtonRadio;
            mMusicOnStyle = customButtonRadioSelected;
        }
		
		GUI.EndGroup ();

        // The popup is drawn after EndGroup, so its rectangles are absolute screen coordinates
        // rather than offsets from the moving group.
        if (mPopupIsOn == true)
        {
            String message = "";

            // Every language case sets the same two English strings, so only mPopupTime decides
            // the text: the done notice when it is above zero, otherwise the confirmation
            // question.
            StatsManager.BuildLanguage lBuildLanguage = StatsManager.GetBuildLanguage();

            switch (lBuildLanguage)
            {
                case StatsManager.BuildLanguage.GERMAN:
                    {
                        if (mPopupTime > 0)
                        {
                            message = "PROGRESS RESET!";
                        }
                        else
                        {
                            message = "Are you sure you want to reset the game?\n You will lose your Top Score and \n all of your progress in the Desert Chase.";
                        }
                       
                    }
                    break;
                case StatsManager.BuildLanguage.FRENCH:
                    {
                        if (mPopupTime > 0)
                        {
                            message = "PROGRESS RESET!";
                        }
                        else
                        {
                            message = "Are you sure you want to reset the game?\n You will lose your Top Score and \n all of your progress in the Desert Chase.";
                        }
                        
                    }
                    break;
                case StatsManager.BuildLanguage.ITALIAN:
                    {
                        if (mPopupTime > 0)
                        {
                            message = "PROGRESS RESET!";
                        }
                        else
                        {
                            message = "Are you sure you want to reset the game?\n You will lose your Top Score and \n all of your progress in the Desert Chase.";
                        }
                        
                    }
                    break;
                case StatsManager.BuildLanguage.POLISH:
                    {
                        if (mPopupTime > 0)
                        {
                            message = "PROGRESS RESET!";
                        }
                        else
                        {
                            message = "Are you sure you want to reset the game?\n You will lose your Top Score and \n all of your progress in the Desert Chase.";
                        }
                        
                    }
                    break;
                case StatsManager.BuildLanguage.SPANISH:
                    {
                        if (mPopupTime > 0)
                        {
                            message = "PROGRESS RESET!";
                        }
                        else
                        {
                            message = "Are you sure you want to reset the game?\n You will lose your Top Score and \n all of your progress in the Desert Chase.";
                        }
                        
                    }
                    break;
                case StatsManager.BuildLanguage.ENGLISH:
                default:
                    {
                        if (mPopupTime > 0)
                        {
                            message = "PROGRESS RESET!";
                        }
                        else
                        {
                            message = "Are you sure you want to reset the game?\n You will lose your Top Score and \n all of your progress in the Desert Chase.";
                        }

                    }
                    break;
            }

            // Draw order matters here: the full-size background first, then the frame pieces,
            // title and colour panel, and the label last so it sits on top.
            Rect lRect = new Rect(0, 0, 688, 375);
            GUI.DrawTexture(lRect, mPopUpBG);

            Rect lRect0 = new Rect(144, 110, 16, 152);
            GUI.DrawTexture(lRect0, mPopUpLeft);

            Rect lRect1 = new Rect(160, 110, 368, 137);
            GUI.DrawTexture(lRect1, mPopUpMiddle);

            Rect lRect2 = new Rect(528, 110, 16, 152);
            GUI.DrawTexture(lRect2, mPopUpRight);

            Rect lRect3 = new Rect(270, 120, 166, 30);
            GUI.DrawTexture(lRect3, mPopUpTitleWarning);

            Rect mBGColorPanelRect = new Rect(170, 160, 350, 50);
            GUI.DrawTexture(mBGColorPanelRect, mBGColorPanel);

            Rect mDialogMessageRect = new Rect(175, 165, 340, 90);
            GUI.Label(mDialogMessageRect, message, customLabelStyle12);

            // Yes resets progression and adds one frame's deltaTime to mPopupTime. That makes it
            // positive, which switches the text to the done notice and hides both buttons from
            // then on.
            if (mPopupTime <= 0)
            {
                Rect mYesRect = new Rect(280, 210, 62, 38);

                if (GUI.Button(mYesRect, "", customButtonYes) == true)
                {
                    StatsManager.ResetProgression();
                    mPopupTime += Time.deltaTime;
                }
            }
            
            // This is checked again rather than sharing the block above. If Yes was clicked in
            // this pass, mPopupTime is already positive and No is not drawn.
            if (mPopupTime <= 0)
            {
                Rect mNoRect = new Rect(360, 212, 47, 36);
                if (GUI.Button(mNoRect, "", customButtonNo) == true)
                {
                    mPopupIsOn = false;
                }
            }
            
        }
	
        // Back and reset exist only in state 2. Both are hidden while the popup is open or a zoom
        // is running, so settings can't be saved or the level left during the confirmation.
        if (mState == 2)
        {
            if (StatsManager.IsWinterMode() == true)
            {
                if (mPopupIsOn == false && CameraUtilsHolder.GetInstance().IsZoomActive() == false)
                {
                    Rect mBackButtonRect = new Rect(529, 284, 136, 86);
                    // Space works the same as clicking. It saves the three working settings, plays
                    // the click sound, and then starts the fade to the main menu scene.
                    if (GUI.Button(mBackButtonRect, "", customButtonBackWinter) || Input.GetKeyDown(KeyCode.Space))
                    {
                        StatsManager.SetOptionsSettings(mQuality, mMusicOn, mSoundOn);
                        SoundFXManager.GetInstance().PlayButtonSound();
                        CameraUtilsHolder.GetInstance().FadeOutLoadLevel("MainMenu");
                    }
                }

                if (mPopupIsOn == false && CameraUtilsHolder.GetInstance().IsZoomActive() == false)
                {
                    Rect mResetButtonRect = new Rect(538, 215, 127, 68);
                    // Only opens the popup. Nothing is reset until Yes is clicked inside it.
                    if (GUI.Button(mResetButtonRect, "", mButtonResetWinter))
                    {
                        mPopupIsOn = true;
                    }
                }
            }
            else
            {
                // The sand branch repeats the winter branch with the plain back and reset styles
                // and the same rectangles.
                if (mPopupIsOn == false && CameraUtilsHolder.GetInstance().IsZoomActive() == false)
                {
                    Rect mBackButtonRect = new Rect(529, 284, 136, 86);
                    if (GUI.Button(mBackButtonRect, "", customButtonBack) || Input.GetKeyDown(KeyCode.Space))
                    {
                        StatsManager.SetOptionsSettings(mQuality, mMusicOn, mSoundOn);
                        SoundFXManager.GetInstance().PlayButtonSound();
                        CameraUtilsHolder.GetInstance().FadeOutLoadLevel("MainMenu");
                    }
                }

                if (mPopupIsOn == false && CameraUtilsHolder.GetInstance().IsZoomActive() == false)
                {
                    Rect mResetButtonRect = new Rect(538, 215, 127, 68);
                    // Like the winter reset button, this only sets mPopupIsOn; the popup block
                    // above draws the dialog on later passes.
                    if (GUI.Button(mResetButtonRect, "", mButtonReset))
                    {
                        mPopupIsOn = true;
                    }
                }
            }

		}
	}

	void Update ()
	{
        // Runs only after Yes has made mPopupTime positive. At 0.016 seconds per frame it passes
        // 1.5 after about 94 frames; it then drops to zero and the popup closes, so the next reset
        // shows the question again.
        if(mPopupTime > 0)
        {
            mPopupTime += Time.deltaTime;

            if(mPopupTime > 1.5f)
            {
                mPopupTime = 0;
                mPopupIsOn = false;
            }
        }

		// CameraUtilsHolder.IsZoomActive is the handshake here: states 1 and 3 start their move
		// only after the previous move has finished.
		switch (mState)
		{
		case 0:
			mCamera.transform.position = mPanel.transform.Find ("CameraStart").position;
			// Starts the entry move toward CameraArrives and advances at once; state 1 waits for
			// this move to finish.
			CameraUtilsHolder.GetInstance().MoveToOut (mCamera, mPanel.transform.Find ("CameraArrives"), new Vector3(0.0f, 0.0f, 0.0f), 1f, false, true);
			mState ++;
			mMoveTimer = 0f;
			break;
			
		case 1:
			// Once the arrival move is done, moves on to CameraSnap, the resting view that state 2
			// uses.
			if (CameraUtilsHolder.GetInstance().IsZoomActive()==false)
			{
				CameraUtilsHolder.GetInstance().MoveToInOut (mCamera, mPanel.transform.Find ("CameraSnap"), new Vector3(0.0f, 0.0f, 0.0f), 0.5f, false, true);
				mState ++;
				mMoveTimer = 0f;
			}
			break;
			
		// Idle. All interaction in this state happens in OnGUI.
		case 2:
			break;	
			
		case 3:
			if (CameraUtilsHolder.GetInstance().IsZoomActive()==false)
			{
				// Starts the exit move to CameraEnd. State 4 then waits on its own timer rather
				// than on IsZoomActive.
				CameraUtilsHolder.GetInstance().MoveToInOut (mCamera, mPanel.transform.Find ("CameraEnd"), new Vector3(0.0f, 0.0f, 0.0f), 1f, false, false);
				mState ++;
				mMoveTimer = 0f;
			}
			break;
			
		case 4:
			mMoveTimer += Time.deltaTime;
			if (mMoveTimer >= 0.5f)
			{
				// Moves the panel so that its world position is CameraEnd minus the local offset
				// of CameraArrives. If the panel has no rotation or scale, this puts CameraArrives
				// where CameraEnd was, and state 1 then snaps the camera to the moved panel's
				// CameraSnap.
				mPanel.transform.position = mPanel.transform.Find ("CameraEnd").position - mPanel.transform.Find ("CameraArrives").localPosition;
				mState = 1;
			}
			break;
		}
	}
}
