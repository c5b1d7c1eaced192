/*
 * Runs an instruction screen where a camera flies between instruction pages drawn with
 * immediate-mode GUI, then hands off to the next scene. Start picks desert or winter scenery and
 * the first page from StatsManager, and may go straight to a paint-bucket cutscene. Update drives
 * a camera state machine through CameraUtilsHolder moves, while OnGUI draws the current page and
 * its buttons only once the camera has settled in state 2. Pressing Next moves to state 3, and
 * state 4 shifts the panel and advances the page. Escape, or finishing the last page, routes to
 * the main menu, the winter game, the game, or the cutscene, which loads the game itself.
 */
using UnityEngine;

public class InstructionsGUI : MonoBehaviour 
{	
	/// <summary>
	/// Desert pages are 0 to 3 and winter pages 4 to 6; desert mode leaves mCurrentPage at its
	/// default 0 instead of assigning this.
	/// </summary>
	private static int CHASE_PAGE_1 = 0;
	private static int WINTER_PAGE_1 = 4;

	// Panel containing visual elements
	#region Accessible from the editor
	public GameObject mPanel;
	public Camera mCamera;
	public Texture mBackground;
	public GUIStyle textStyle;
	public GUIStyle mTempBackgroundStyle;
	public GUIStyle mButtonBackMainMenu;
	public GUIStyle customButtonNext;
	public GUIStyle customButtonWinterNext;
	public GUIStyle customButtonContinue;
	public GUIStyle customButtonWinterContinue;
	
	public Texture mTitleInstruction;
	public Texture mTextureColor01;
	
	public Texture mNumber1;
	public Texture mNumber2;
	public Texture mNumber3;
	public Texture mNumber4;
	public Texture mSlash;

	public Texture mInstructionDesert01;
	public Texture mInstructionDesert02;
	public Texture mInstructionDesert03;
	public Texture mInstructionDesert04;
	public Texture mInstructionWinter01;
	public Texture mInstructionWinter02;
	public Texture mInstructionWinter03;
		
	public Texture mCoyoteRocket;
	public Texture mCoyoteSkate;
	
	public Material mWinterSkybox;
	public Material mWinterGround;
	public Material mSandSkybox;
	public Material mSandGround;
	public GameObject mScene;
	public GameObject mSceneGround;

	private float mMoveValue;
	private int mCurrentPage;
	/// <summary>
	/// Camera step: 0 fly in from CameraStart, 1 snap to CameraSnap once the previous move ends, 2
	/// idle with the page and buttons shown, 3 fly to CameraEnd after the leave move, 4 wait, then
	/// shift the panel and return to 1.
	/// </summary>
	private int mState;
	/// <summary>
	/// Seconds spent in state 4, reset on each state change.
	/// </summary>
	private float mMoveTimer;
	#endregion
	
	private float mVelocityX;
	private float mVelocityY;
	private float mVelocityZ;
	
	// Positions
	private static int GROUP_OFFSET_Y = -70;
	/// <summary>
	/// Added to the GUI group origin in both placement modes of OnGUI, whether that origin is
	/// projected or fixed.
	/// </summary>
	private static int GROUP_OFFSET_X = -60;
	
	private float mPercentage;
	private bool mPaintSequence;
	private bool mEndPaintSequence;
	
	private bool mDidCameraMove;
	
	private bool mPaintBucketSound;
	
	public Camera mCameraPaintSequence;
	public GameObject mMoveToPoint;
	public GameObject mPaintBucket;
	/// <summary>
	/// Countdown in seconds for the paint sequence, set in the editor.
	/// </summary>
	public float mTimeToMove;

	private float mMoveSpeed = 0.3f;
	
	// Use this for initialization.
	void Start() 
	{
		mDidCameraMove = false;
		mEndPaintSequence = false;
		mPaintSequence = false;
		
		// Set the initial position of the camera.
		Transform aCameraSnap = mPanel.transform.Find("CameraSnap");
		// This position holds only until the first Update, whose state 0 moves the camera to
		// CameraStart.
		mCamera.transform.position = aCameraSnap.position;
		
		Transform aLookAt = mPanel.transform.Find("CameraLookAt");
		
		if (StatsManager.IsWinterMode())
		{
			mScene.transform.gameObject.renderer.enabled = true;
			mSceneGround.transform.gameObject.renderer.materials = new Material[]{mWinterGround};
			RenderSettings.skybox = mWinterSkybox;
			// Winter starts at page 4, so its page flow 4, 5, 6 ends on the winter finish page.
			mCurrentPage = WINTER_PAGE_1;
		}
		else
		{
			mScene.transform.gameObject.renderer.enabled = false;
			mSceneGround.transform.gameObject.renderer.materials = new Material[]{mSandGround};
			RenderSettings.skybox = mSandSkybox;
		}
		
		// When instructions were shown before, this visit is not from the main menu, and the
		// cutscene has not played, the pages are skipped and the cutscene starts.
		if (!StatsManager.IsPaintSequenceDone() && StatsManager.IsInstructionShown() && 
			!StatsManager.IsInstructionFromMainMenu())
		{
			mPaintSequence = true;
			mCamera.enabled = false;
			mCameraPaintSequence.enabled = true;
		}
		
		// Set after the check above, so the first visit always shows the pages.
		StatsManager.SetIsInstructionShown(true);
	}
	
	// Use GUI.matrix if you wish to draw in single pixels
	// Otherwise, GUI scales everything right before rendering causing non-uniform
	// scaling and image distortion.
	void OnGUI()
	{
		if (mPaintSequence)
		{
			// Nothing is drawn while the cutscene runs; only the paint-sequence camera's view is
			// visible.
			return;
		}
		
		// Layout is authored for 688x375; at 1376x750 the scale is (2, 2), so every rect below
		// doubles.
		Vector3 scale = new Vector3(Screen.width / 688f, Screen.height / 375f, 1);
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
				
		// Window position is diff based on the instruction number
		Transform aTransform = mPanel.transform.Find("Instruction1");
		// Screen position of the panel's anchor, which lets the page follow the camera's fly-in at
		// the authored resolution.
		Vector2 aInstru1 = mCamera.WorldToScreenPoint(aTransform.position);
		
		// WorldToScreenPoint returns raw pixels while GUI.matrix rescales, so at other resolutions
		// the page is drawn only when settled, at a fixed origin of (-4.6, -0.4) once the offsets
		// are added.
		if (Screen.width != 688 || Screen.height != 375)
		{
			if (mState == 2)// Center
			{
				GUI.BeginGroup(new Rect(55.4f + GROUP_OFFSET_X, 69.600006f + GROUP_OFFSET_Y, 688, 375), mTempBackgroundStyle);
			}
			else
			{
				return;
			}
		}
		else
		{
			// Screen y grows upward but GUI y grows downward, hence 375 minus y.
			GUI.BeginGroup(new Rect(aInstru1.x + GROUP_OFFSET_X, 375 - aInstru1.y + GROUP_OFFSET_Y, 688, 375),
							mTempBackgroundStyle);
		}
		
		// Every page uses the same layout of color strip, counter drawn as number slash total,
		// photo and title; desert pages count out of 4 and winter pages out of 3.
		switch (mCurrentPage)
		{
			case 0:
				// Paint colors
				Rect aTextureColor01Rect = new Rect(244, 300, 72, 24);
				GUI.DrawTexture(aTextureColor01Rect, mTextureColor01);
				
				// Slash
				Rect aSlashRect = new Rect(274, 304, 16, 16);
				GUI.DrawTexture(aSlashRect, mSlash);
				
				// Number 1
				Rect aNumber1Rect = new Rect(256, 304, 16, 16);
				GUI.DrawTexture(aNumber1Rect, mNumber1);
				
				// Number 4
				Rect aNumber4Rect = new Rect(290, 304, 16, 16);
				GUI.DrawTexture(aNumber4Rect, mNumber4);
				
				// Photo
				Rect aInstructions1 = new Rect(74, 90, 412, 198);
				GUI.DrawTexture(aInstructions1, mInstructionDesert01);
				
				// Coyote Rocket
				Rect aCoyote1 = new Rect(65, 70, 214, 248);
				// Drawn after the photo so it lies over it; only the first page of each mode has
				// this figure.
				GUI.DrawTexture(aCoyote1, mCoyoteRocket);
				
				// Title
				Rect aTitle1 = new Rect(168, 52, 226, 28);
				GUI.DrawTexture(aTitle1, mTitleInstruction);
				break;
				
			case 1:
				// Paint colors
				Rect aTextureColor02Rect = new Rect(244, 300, 72, 24);
				GUI.DrawTexture(aTextureColor02Rect, mTextureColor01);
				
				// Slash
				Rect aSlash2Rect = new Rect(274, 304, 16, 16);
				GUI.DrawTexture(aSlash2Rect, mSlash);
				
				// Number 2
				Rect aNumber2Rect = new Rect(256, 304, 16, 16);
				GUI.DrawTexture(aNumber2Rect, mNumber2);
				
				// Number 4
				Rect aNumber5Rect = new Rect(290, 304, 16, 16);
				GUI.DrawTexture(aNumber5Rect, mNumber4);
								
				// Photo
				Rect aInstructions2 = new Rect(74, 90, 412, 198);
				GUI.DrawTexture(aInstructions2, mInstructionDesert02);
			
				// Title
				Rect aTitle2 = new Rect(168, 52, 226, 28);
				GUI.DrawTexture(aTitle2, mTitleInstruction);
				
				break;
			
			case 2:
				// Paint colors
				Rect aTextureColor03Rect = new Rect(244, 300, 72, 24);
				GUI.DrawTexture(aTextureColor03Rect, mTextureColor01);
				
				// Slash
				Rect aSlash3Rect = new Rect(274, 304, 16, 16);
				GUI.DrawTexture(aSlash3Rect, mSlash);
				
				// Number 3
				Rect aNumber3Rect = new Rect(256, 304, 16, 16);
				GUI.DrawTexture(aNumber3Rect, mNumber3);
				
				// Number 4
				Rect aNumber6Rect = new Rect(290, 304, 16, 16);
				GUI.DrawTexture(aNumber6Rect, mNumber4);
				
				// Photo
				Rect aInstructions3 = new Rect(74, 90, 412, 198);
				GUI.DrawTexture(aInstructions3, mInstructionDesert03);
			
				// Title
				Rect aTitle3 = new Rect(168, 52, 226, 28);
				GUI.DrawTexture(aTitle3, mTitleInstruction);
				
				break;
			
			case 3:
				// Paint colors
				Rect aTextureColor04Rect = new Rect(244, 300, 72, 24);
				GUI.DrawTexture(aTextureColor04Rect, mTextureColor01);
				
				// Slash
				Rect aSlash4Rect = new Rect(274, 304, 16, 16);
				GUI.DrawTexture(aSlash4Rect, mSlash);
				
				// Number 4
				Rect aNumber4Rect2 = new Rect(256, 304, 16, 16);
				GUI.DrawTexture(aNumber4Rect2, mNumber4);
				
				// Number 4
				Rect aNumber7Rect = new Rect(290, 304, 16, 16);
				GUI.DrawTexture(aNumber7Rect, mNumber4);
				
				// Photo
				Rect aInstructions4 = new Rect(74, 90, 412, 198);
				GUI.DrawTexture(aInstructions4, mInstructionDesert04);
			
				// Title
				Rect aTitle4 = new Rect(168, 52, 226, 28);
				GUI.DrawTexture(aTitle4, mTitleInstruction);
				
				break;

			case 4:
				// Paint colors
				Rect aTextureColor05Rect = new Rect(244, 300, 72, 24);
				GUI.DrawTexture(aTextureColor05Rect, mTextureColor01);
				
				// Slash
				Rect aSlash1SkateRect = new Rect(274, 304, 16, 16);
				GUI.DrawTexture(aSlash1SkateRect, mSlash);
				
				// Number 1
				Rect aNumber1SkateRect = new Rect(256, 304, 16, 16);
				GUI.DrawTexture(aNumber1SkateRect, mNumber1);
				
				// Number 3
				Rect aNumber3SkateRect = new Rect(290, 304, 16, 16);
				GUI.DrawTexture(aNumber3SkateRect, mNumber3);
				
				// Photo
				Rect aInstructions5 = new Rect(74, 90, 412, 198);
				GUI.DrawTexture(aInstructions5, mInstructionWinter01);
			
				// Coyote Skate
				Rect aCoyoteSkate = new Rect(65, 70, 214, 248);
				GUI.DrawTexture(aCoyoteSkate, mCoyoteSkate);
				
				// Title
				Rect aTitle5 = new Rect(168, 52, 226, 28);
				GUI.DrawTexture(aTitle5, mTitleInstruction);
				break;
			
			case 5:
				// Paint colors
				Rect aTextureColor06Rect = new Rect(244, 300, 72, 24);
				GUI.DrawTexture(aTextureColor06Rect, mTextureColor01);
				
				// Slash
				Rect aSlash2SkateRect = new Rect(274, 304, 16, 16);
				GUI.DrawTexture(aSlash2SkateRect, mSlash);
				
				// Number 2
				Rect aNumber2SkateRect = new Rect(256, 304, 16, 16);
				GUI.DrawTexture(aNumber2SkateRect, mNumber2);
				
				// Number 3
				Rect aNumber3SkateRect2 = new Rect(290, 304, 16, 16);
				GUI.DrawTexture(aNumber3SkateRect2, mNumber3);
				
				// Photo
				Rect aInstructions6 = new Rect(74, 90, 412, 198);
				GUI.DrawTexture(aInstructions6, mInstructionWinter02);
				
				// Title
				Rect aTitle6 = new Rect(168, 52, 226, 28);
				GUI.DrawTexture(aTitle6, mTitleInstruction);
				break;
			
			case 6:
				// Paint colors
				Rect aTextureColor07Rect = new Rect(244, 300, 72, 24);
				GUI.DrawTexture(aTextureColor07Rect, mTextureColor01);
				
				// Slash
				Rect aSlash3SkateRect = new Rect(274, 304, 16, 16);
				GUI.DrawTexture(aSlash3SkateRect, mSlash);
				
				// Number 3
				Rect aNumber3SkateRect3 = new Rect(256, 304, 16, 16);
				GUI.DrawTexture(aNumber3SkateRect3, mNumber3);
				
				// Number 3
				Rect aNumber3SkateRect4 = new Rect(290, 304, 16, 16);
				GUI.DrawTexture(aNumber3SkateRect4, mNumber3);
				
				// Photo
				Rect aInstructions7 = new Rect(74, 90, 412, 198);
				GUI.DrawTexture(aInstructions7, mInstructionWinter03);
			
				// Title
				Rect aTitle7 = new Rect(168, 52, 226, 28);
				GUI.DrawTexture(aTitle7, mTitleInstruction);
							
				break;
		}
		
		GUI.EndGroup();
		
		// Buttons and the Space key work only while the camera is settled; pages 3 and 6 end their
		// modes and get the finish button instead of Next.
		if (mState == 2)
		{
			if (mCurrentPage == 3 || mCurrentPage == 6)
			{
				GUIStyle customFinishButton;
				Rect continueRect;
				
				// Going back to the main menu uses a taller button than continuing.
				if (StatsManager.IsInstructionFromMainMenu())
				{
					customFinishButton = mButtonBackMainMenu;
					continueRect = new Rect(518, 296, 136, 86);
				}
				else
				{
					customFinishButton = customButtonContinue;
					continueRect = new Rect(518, 296, 144, 55);
				}
				
				if (GUI.Button(continueRect, "", customFinishButton) || Input.GetKeyDown(KeyCode.Space))
				{
					SoundFXManager.GetInstance().PlayButtonSound();
					if (StatsManager.IsInstructionFromMainMenu())
					{
						CameraUtilsHolder.GetInstance().FadeOutLoadLevel("MainMenu");
					}
					else
					{
						// Same routing as Escape in Update.
						if (StatsManager.IsWinterMode())
						{
							CameraUtilsHolder.GetInstance().FadeOutLoadLevel("GameWinter");
						}
						else
						{
							// Paint Sequence
							if (StatsManager.IsPaintSequenceDone())
							{
								CameraUtilsHolder.GetInstance().FadeOutLoadLevel("Game");
							}
							else
							{
								// A desert game is entered through the cutscene once; Update then
								// loads Game after its countdown.
								mPaintSequence = true;
								mCamera.enabled = false;
								mCameraPaintSequence.enabled = true;
							}
						}
					}
				}
			}
			else
			{
				GUIStyle customNextButton = customButtonNext;
				Rect nextRect = new Rect(550, 298, 82, 56);
				
				if (GUI.Button(nextRect, "", customNextButton) || Input.GetKeyDown(KeyCode.Space))
				{
					// Ignored while a camera move is still running, so a page cannot be skipped
					// mid-flight.
					if (!CameraUtilsHolder.GetInstance().IsZoomActive())
					{
						SoundFXManager.GetInstance().PlayButtonSound();
						CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mPanel.transform.Find("CameraLeave"),
							new Vector3(0, 0, 0), 0.4f, false, false);
						// Leaving state 2 also stops any later OnGUI call in the same frame from
						// acting on the same Space press, since this block needs state 2.
						mState++;
						mMoveTimer = 0;
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update() 
	{
		if (mPaintSequence)
		{
			// The countdown keeps falling every frame, so the steps below fire in order as it
			// crosses 0.5, 0 and -2.
			mTimeToMove -= Time.deltaTime;
			
			// Shows the bucket on the first cutscene frame.
			if (!mPaintBucket.active)
			{
				mPaintBucket.active = true;
			}
			
			// Each flag lets its step run once, although its condition stays true on every later
			// frame.
			if (mTimeToMove <= 0.0f && !mDidCameraMove)
			{
				mDidCameraMove = true;
				CameraUtilsHolder.GetInstance().MoveToInOut(mCameraPaintSequence, mMoveToPoint.transform, new Vector3(0, 0, 0), 0.5f, false, false);
			}
			
			if (mTimeToMove <= 0.5f && !mPaintBucketSound)
			{
				mPaintBucketSound = true;
				SoundFXManager.GetInstance().PlaySound("PaintBucket");
			}
			
			// Two seconds after the camera move starts; marking the sequence done before loading
			// stops the check in Start from replaying it on a later visit.
			if (mTimeToMove <= -2.0f && !mEndPaintSequence)
			{
				StatsManager.PaintSequenceDone();
				mEndPaintSequence = true;
				CameraUtilsHolder.GetInstance().FadeOutLoadLevel("Game");
			}
		}
		
		// Escape works in any state, even mid-flight or during the cutscene, and routes like the
		// finish button.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (StatsManager.IsInstructionFromMainMenu())
			{
				CameraUtilsHolder.GetInstance().FadeOutLoadLevel("MainMenu");
			}
			else
			{
				if (StatsManager.IsWinterMode())
				{
					CameraUtilsHolder.GetInstance().FadeOutLoadLevel("GameWinter");
				}
				else
				{
					// Paint Sequence
					if (StatsManager.IsPaintSequenceDone())
					{
						CameraUtilsHolder.GetInstance().FadeOutLoadLevel("Game");
					}
					else
					{
						mPaintSequence = true;
						mCamera.enabled = false;
						mCameraPaintSequence.enabled = true;
					}
				}
			}
		}
		
		switch (mState)
		{
		case 0:
			{
				Transform theTransform = mPanel.transform.Find("CameraStart");
				// Jumps to CameraStart, then flies to CameraArrives over one second.
				mCamera.transform.position = theTransform.position;
				CameraUtilsHolder.GetInstance().MoveToOut(mCamera, mPanel.transform.Find("CameraArrives"), 
					new Vector3(0, 0, 0), 1.0f, false, true);
				mState++;
				mMoveTimer = 0;
				break;
			}
		case 1:
			{
				// Waits for the running move, either the fly-in or the end-of-page move, before
				// snapping to the reading position.
				if (!CameraUtilsHolder.GetInstance().IsZoomActive())
				{
					CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mPanel.transform.Find("CameraSnap"), 
						new Vector3(0, 0, 0), 0.5f, false, true);
					mState++;
					mMoveTimer = 0;
				}	
				break;
			}
		case 2:
			{
				break;
			}
		// Entered from Next in OnGUI after the CameraLeave move has started.
		case 3:
			{
				if (!CameraUtilsHolder.GetInstance().IsZoomActive())
				{
					CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mPanel.transform.Find("CameraEnd"),
																new Vector3(0, 0, 0), 1.0f, false, false);
					mState++;
					mMoveTimer = 0;
				}	
				break;
			}
		case 4:
			{
				// Accounts for old coordinate system after move in
				mMoveTimer += Time.deltaTime;
				
				// Fires half a second into state 4, which can be before the one-second move to
				// CameraEnd finishes; state 1 then waits for that move.
				if (mMoveTimer >= 0.5f)
				{
					// Both Finds run before the assignment. With an unrotated, unscaled panel, the
					// direct child CameraArrives lands where CameraEnd was: CameraEnd at (10, 0,
					// 0) and CameraArrives local (2, 0, 0) give a panel at (8, 0, 0) and
					// CameraArrives at (10, 0, 0), so the camera is already at the new arrival
					// point.
					mPanel.transform.position = mPanel.transform.Find("CameraEnd").position - 
						mPanel.transform.Find("CameraArrives").localPosition;
					
					mCurrentPage++;
					// Skips state 0, so the camera is not reset to CameraStart and the next page
					// snaps in from where the camera stands.
					mState = 1;
				}
				break;
			}
		}
	}
}
