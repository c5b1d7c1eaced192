/*
 * Runs an introduction screen in the immediate-mode GUI. It shows a title and a panel of three
 * sliders whose arrows sweep back and forth, followed by a separate launch panel. Update advances
 * fades, arrow motion and sprite frames according to mCurrentStep, and OnGUI draws from that same
 * state each frame in a 688x375 design space scaled to the screen. The step counter changes only
 * through GoToNextStep and switchToLaunchMode. mReadyForNextStep is raised by the space key or the
 * on-screen buttons, and the GetButtonNValue methods score where each arrow stopped.
 */
using UnityEngine;

public class IntroductionGUI : MonoBehaviour {

	public GUIStyle mBackgroundPanel;
	public GUIStyle mLaunchingPanel;
	public Texture mGreenTexture;
	public Texture mYellowTexture;
	public Texture mRedTexture;
	public Texture mLight;
	public Texture mLauncherTitle; 
	public Texture2D mSmallArrowTex;
	public Texture2D mBigArrowTex;
	public Texture2D mTitleFireTex;
	public GUIStyle mArrowButton1;
	public GUIStyle mSpaceButton;
	public GUIStyle mLaunchButton;
	
	/// <summary>
	/// Shared opacity of the title and panel, kept in 0..1; Update fades it and OnGUI applies it
	/// through GUI.color.
	/// </summary>
	private float mAlpha = 0;

	/// <summary>
	/// Left edge of each 32-wide arrow in panel coordinates; the arrow's centre is this plus
	/// ARROW_WIDTH_HALF, so starting at 110 - 16 = 94 puts the centre on the slider's left end.
	/// </summary>
	private float mButton1Position = SLIDER_OFFSET_X - ARROW_WIDTH_HALF;
	private float mButton2Position = SLIDER_OFFSET_X - ARROW_WIDTH_HALF;
	private float mButton3Position = SLIDER_OFFSET_X - ARROW_WIDTH_HALF;

	private float mRandomTimer = 0;
	/// <summary>
	/// Speed multiplier in 0..1 for the third arrow, redrawn about once a second in Update.
	/// </summary>
	private float mRandomArrowSpeed = 0;
	
	/// <summary>
	/// Four 32x32 animation frames cut from mBigArrowTex in Start; mAnimatedArrow1Index cycles
	/// through them.
	/// </summary>
	private Texture2D[] mBigArrows;
	private int mAnimatedArrow1Index = 0;
	private float mAnimatedArrow1Timer = 0;
	
	private Texture2D[] mSmallArrows;
	
	private Texture2D[] mTitleFire;
	private int mAnimatedFireIndex = 0;
	private float mAnimatedFireTimer = 0;

	/// <summary>
	/// Steps 1, 3 and 5 animate and highlight sliders one, two and three, step 0 fades in, and 6
	/// and 7 fade out; in launch mode only 0 (fade in) and 1 (fade out) act.
	/// </summary>
	private int mCurrentStep = 0;

	private bool mButton1Forward = true;
	private int mButton1Value = 0;
	
	private bool mButton2Forward = true;
	private int mButton2Value = 0;
	
	private bool mButton3Forward = true;
	private int mButton3Value = 0;
	
	/// <summary>
	/// A slider spans 110..235 in panel coordinates, split into five 25-wide bands starting at red
	/// 110, yellow 135, green 160, yellow 185 and red 210.
	/// </summary>
	private static float SLIDER_WIDTH = 125;
	private static float SLIDER_OFFSET_X = 110;
	
	/// <summary>
	/// Static initializers run in textual order, so these must stay below SLIDER_WIDTH and
	/// SLIDER_OFFSET_X; placed above them they would read 0.
	/// </summary>
	private static float RED_1_STARTING_POS = SLIDER_OFFSET_X;
	private static float YELLOW_1_STARTING_POS = SLIDER_OFFSET_X + (SLIDER_WIDTH/5);
	private static float GREEN_STARTING_POS = SLIDER_OFFSET_X + (SLIDER_WIDTH/5)*2;
	private static float YELLOW_2_STARTING_POS = SLIDER_OFFSET_X + (SLIDER_WIDTH/5)*3;
	private static float RED_2_STARTING_POS = SLIDER_OFFSET_X + (SLIDER_WIDTH/5)*4;
	
	private static float ARROW_WIDTH_HALF = 16f;
	/// <summary>
	/// Base sweep speed in panel units per second: arrow 1 moves at half (300), arrow 2 at full
	/// (600), arrow 3 at 600 times mRandomArrowSpeed.
	/// </summary>
	private static int ARROW_SPEED = 600;
	
	private int mPanelLeftPos = 0;
	private int mPanelTopPos = 0;
	
	private bool mIsLaunchStep = false;

	/// <summary>
	/// Virtual resolution that OnGUI scales to the real screen, so every Rect drawn here is in
	/// these units.
	/// </summary>
	private float designWidth = 688f;
	private float designHeight = 375f;
	
	private void Start()
	{
		// Defaults the panel to the right side; a SetPanelPosition call made before Start runs is
		// overwritten here.
		SetPanelPosition(true);

		//Generating big 32x32 arrows
		mBigArrows = new Texture2D[4];	
		
		mBigArrows[0] = new Texture2D(32,32);
		// The sheet is read as four 32x32 quadrants in the order (0,0), (32,0), (0,32), (32,32);
		// GetPixels needs mBigArrowTex to be readable, and Apply uploads each copy.
		mBigArrows[0].SetPixels(0,0,32,32,mBigArrowTex.GetPixels(0,0,32,32));
		mBigArrows[0].Apply();

		mBigArrows[1] = new Texture2D(32,32);
		mBigArrows[1].SetPixels(0,0,32,32,mBigArrowTex.GetPixels(32,0,32,32));
		mBigArrows[1].Apply();
		
		mBigArrows[2] = new Texture2D(32,32);
		mBigArrows[2].SetPixels(0,0,32,32,mBigArrowTex.GetPixels(0,32,32,32));
		mBigArrows[2].Apply();
		
		mBigArrows[3] = new Texture2D(32,32);
		mBigArrows[3].SetPixels(0,0,32,32,mBigArrowTex.GetPixels(32,32,32,32));
		mBigArrows[3].Apply();
		

		//Generating fire
		mTitleFire = new Texture2D[2];	

		mTitleFire[0] = new Texture2D(131,33);
		// Two 131x33 frames lie side by side, so mTitleFireTex must be at least 262 wide.
		mTitleFire[0].SetPixels(0,0,131,33,mTitleFireTex.GetPixels(0, 0, 131, 33));
		mTitleFire[0].Apply();

		mTitleFire[1] = new Texture2D(131,33);
		mTitleFire[1].SetPixels(0,0,131,33,mTitleFireTex.GetPixels(131, 0, 131, 33));
		mTitleFire[1].Apply();
	}
	
	/// <summary>
	/// Sets the slider panel's top-left corner in design units: x 370 when the flag is true, where
	/// the 318-wide panel ends exactly at the 688 design edge, or x 50 otherwise; top is 100 either
	/// way.
	/// </summary>
	public void SetPanelPosition(bool isCoyoteLeft)
	{
		if(isCoyoteLeft)
		{
			mPanelLeftPos = 370;
			mPanelTopPos = 100;
		}
		else
		{
			mPanelLeftPos = 50;
			mPanelTopPos = 100;
		}
	}
	
	private void OnGUI()
	{
		// Nothing is drawn while this object's camera is disabled, though Update keeps animating.
		if(gameObject.camera.enabled)
		{
			Vector3 position = Vector3.zero;
			Quaternion orientation = Quaternion.identity;
			// Example: on a 1376x750 screen both factors are 2, so a Rect of width 318 covers 636
			// pixels.
			Vector3 scaleFactor = new Vector3(Screen.width / designWidth, Screen.height / designHeight, 1); 
			GUI.matrix = Matrix4x4.TRS(position, orientation, scaleFactor);
			
			//Draw Title
			Color adjustalfa0 = new Color(1f, 1f, 1f, mAlpha);
			// GUI.color stays set for every later call in this OnGUI, so panels, buttons and
			// textures all fade together with the title.
			GUI.color = adjustalfa0;
			// 344 is half the 688 design width, which centres the title.
			Rect mLauncherTitleSize = new Rect(344-mLauncherTitle.width/2, 30, mLauncherTitle.width, mLauncherTitle.height); 
			GUI.DrawTexture(mLauncherTitleSize, mLauncherTitle);
			
			//Main Panel - Given as a BG GUI - Containing text and buttons separated
			Color adjustalfa1 = new Color(1f, 1f, 1f, mAlpha);
			GUI.color = adjustalfa1;
			
			// Launch mode replaces the slider panel with a fixed panel at (20,160); its button,
			// like the space bar, only raises mReadyForNextStep.
			if(mIsLaunchStep)
			{
				Rect backgroundLaunchPanelSize = new Rect (20, 160, 230, 212);
				GUI.BeginGroup(backgroundLaunchPanelSize, mLaunchingPanel);
				
				//Drawing launch button
				Rect launchButtonSize = new Rect(40, 106, 130, 36);
				if(GUI.Button(launchButtonSize, "", mLaunchButton))
				{
					mReadyForNextStep = true;
				}
				
				//Draw the title
				Rect titleSize = new Rect(40, 61, 131, 33);
				GUI.DrawTexture(titleSize, mTitleFire[mAnimatedFireIndex]);
				
				//Draw the arrows
				Rect recSize1 = new Rect (124, 10, 16, 16);
				GUI.DrawTexture(recSize1,mBigArrows[mAnimatedArrow1Index]);
				Rect recSize2 = new Rect (160, 10, 16, 16);
				GUI.DrawTexture(recSize2,mBigArrows[mAnimatedArrow1Index]);
				Rect recSize3 = new Rect (130, 180, 16, 16);
				GUI.DrawTexture(recSize3,mBigArrows[mAnimatedArrow1Index]);
				GUI.EndGroup();
			}
			else
			{
				Rect groupSize = new Rect (mPanelLeftPos,mPanelTopPos, 318, 216);
				GUI.BeginGroup(groupSize, mBackgroundPanel);
				
				//Draw spacebar button
				Rect spaceButtonSize = new Rect(109,145,130,36);
				if(GUI.Button(spaceButtonSize,"",mSpaceButton))
				{
					mReadyForNextStep = true;
				}

				//Draw indicators light
				switch(mCurrentStep)
				{
					// Only the active slider's step lights its indicator and moves keyboard focus
					// to the arrow button registered under that name by SetNextControlName.
					case 1:
					GUI.FocusControl("Arrow1");
					Rect circleIndicator1 = new Rect(80,29, 16, 16);
					GUI.DrawTexture(circleIndicator1,  mLight);
					break;
				
					case 3:
					Rect circleIndicator2 = new Rect(80,70, 16, 16);
					GUI.DrawTexture(circleIndicator2,  mLight);
					GUI.FocusControl("Arrow2");
					break;
					
					case 5:
					Rect circleIndicator3 = new Rect(80,110, 16, 16);
					GUI.DrawTexture(circleIndicator3,  mLight);
					GUI.FocusControl("Arrow3");
					break;
				}

			    //Draw arrow 1
				Rect slider1Red1 = new Rect(RED_1_STARTING_POS, 31, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider1Red1, mRedTexture);
				
				Rect slider1Yellow1 = new Rect(YELLOW_1_STARTING_POS, 31, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider1Yellow1, mYellowTexture);
				
				Rect sliderGreen = new Rect(GREEN_STARTING_POS, 31, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(sliderGreen, mGreenTexture);
			
				Rect slider1Yellow2 = new Rect(YELLOW_2_STARTING_POS, 31, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider1Yellow2, mYellowTexture);
			    
				Rect slider1Red2 = new Rect(RED_2_STARTING_POS, 31, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider1Red2, mRedTexture);
			
				GUI.SetNextControlName("Arrow1");
    			Rect Button1Position = new Rect(mButton1Position, 11, 32, 32);
				// Clicking an arrow button does nothing; the button exists to be drawn at the
				// animated position and to take focus.
				if(GUI.Button(Button1Position, "", mArrowButton1))
				{}
			
				//Draw arrow 2
				Rect slider2Red1 = new Rect(RED_1_STARTING_POS, 71, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider2Red1, mRedTexture);
			
				Rect slider2Yellow1 = new Rect(YELLOW_1_STARTING_POS, 71, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider2Yellow1, mYellowTexture);
			
				Rect sliderGreen2 = new Rect(GREEN_STARTING_POS, 71, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(sliderGreen2, mGreenTexture);
			
				Rect slider2Yellow2 = new Rect(YELLOW_2_STARTING_POS, 71, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider2Yellow2, mYellowTexture);
			
				Rect slider2Red2 = new Rect(RED_2_STARTING_POS, 71, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider2Red2, mRedTexture);

				GUI.SetNextControlName("Arrow2");
    			Rect Button2Position = new Rect(mButton2Position, 51, 32, 32);
				if(GUI.Button(Button2Position, "", mArrowButton1))
				{}
			    
			
				//Draw arrow 3
				Rect slider3Red1 = new Rect(RED_1_STARTING_POS, 111, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider3Red1, mRedTexture);
				
				Rect slider3Yellow1 = new Rect(YELLOW_1_STARTING_POS, 111, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider3Yellow1, mYellowTexture);
			
				Rect sliderGreen3 = new Rect(GREEN_STARTING_POS, 111, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(sliderGreen3, mGreenTexture);
			
				Rect slider3Yellow2 = new Rect(YELLOW_2_STARTING_POS, 111, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider3Yellow2, mYellowTexture);
			
				Rect slider3Red2 = new Rect(RED_2_STARTING_POS, 111, SLIDER_WIDTH/5, 11);
				GUI.DrawTexture(slider3Red2, mRedTexture);

				GUI.SetNextControlName("Arrow3");
    			Rect Button3Position = new Rect(mButton3Position, 91, 32, 32);
				if(GUI.Button(Button3Position, "", mArrowButton1))
				{}


				//Draw final arrows
				//Arrows start
				GUI.SetNextControlName("StartButton");
				// These decorations share the launch panel's frame index, so all arrows animate in
				// step.
				GUI.DrawTexture(new Rect(15, 102, 32, 32),mBigArrows[mAnimatedArrow1Index]);
				
				//Arrows end
				GUI.DrawTexture(new Rect(285, 76, 16, 16),mBigArrows[mAnimatedArrow1Index]);
				
				
				
				GUI.EndGroup();
			}
		}	
	}
	
	/// <summary>
	/// This class never calls this itself, so between animated steps (2, 4) and at 8 and 9 the
	/// screen holds whatever state the previous step left.
	/// </summary>
	public void GoToNextStep()
	{
		mCurrentStep++;
	}
	
	/// <summary>
	/// Scores the arrow by its centre: 2 when the centre lies in [160,185] (green), else 1 in
	/// [135,210] (the yellows), else 0. Example: position 150 gives centre 166 and 2, 125 gives 141
	/// and 1, 94 gives 110 and 0; bounds are inclusive, so a centre of exactly 185 scores 2.
	/// </summary>
	public int GetButton1Value()
	{
		mButton1Value = 0;
		if((mButton1Position + ARROW_WIDTH_HALF)>= GREEN_STARTING_POS && (mButton1Position + ARROW_WIDTH_HALF) <= YELLOW_2_STARTING_POS)
		{
			mButton1Value = 2; 
		}
		else if((mButton1Position + ARROW_WIDTH_HALF)>= YELLOW_1_STARTING_POS && (mButton1Position + ARROW_WIDTH_HALF) <= RED_2_STARTING_POS)
		{
			mButton1Value = 1;
		}
		
		return mButton1Value;
	}
	
	/// <summary>
	/// Same scoring as GetButton1Value, applied to the second arrow.
	/// </summary>
	public int GetButton2Value()
	{
		mButton2Value = 0;
		if((mButton2Position + ARROW_WIDTH_HALF)>= GREEN_STARTING_POS && (mButton2Position + ARROW_WIDTH_HALF) <= YELLOW_2_STARTING_POS)
		{
			mButton2Value = 2; 
		}
		else if((mButton2Position + ARROW_WIDTH_HALF)>= YELLOW_1_STARTING_POS && (mButton2Position + ARROW_WIDTH_HALF) <= RED_2_STARTING_POS)
		{
			mButton2Value = 1;
		}
		
		return mButton2Value;
	}

	/// <summary>
	/// Same scoring as GetButton1Value, applied to the third arrow.
	/// </summary>
	public int GetButton3Value()
	{
		mButton3Value = 0;
		if((mButton3Position + ARROW_WIDTH_HALF)>= GREEN_STARTING_POS && (mButton3Position + ARROW_WIDTH_HALF) <= YELLOW_2_STARTING_POS)
		{
			mButton3Value = 2; 
		}
		else if((mButton3Position + ARROW_WIDTH_HALF)>= YELLOW_1_STARTING_POS && (mButton3Position + ARROW_WIDTH_HALF) <= RED_2_STARTING_POS)
		{
			mButton3Value = 1;
		}
		
		return mButton3Value;
	}

	/// <summary>
	/// Resetting the step to 0 makes the launch branch of Update fade mAlpha back in from wherever
	/// steps 6 or 7 left it.
	/// </summary>
	public void switchToLaunchMode()
	{
		mIsLaunchStep = true;
		mCurrentStep = 0;
	}
	
	/// <summary>
	/// Set true by the space key or either panel button and never cleared by this class; while it
	/// is true the active arrow stays where it is.
	/// </summary>
	public bool mReadyForNextStep = false;
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			mReadyForNextStep = true;
		}

		mRandomTimer+=Time.deltaTime;
		// The timer resets to 0 rather than dropping by 1, so each random speed lasts slightly
		// over a second.
		if(mRandomTimer>1f)
		{
			mRandomTimer = 0;
			mRandomArrowSpeed = Random.value;
		}
		
		if(mIsLaunchStep == false)
		{
			switch(mCurrentStep)
			{
				case 0:
				if(mAlpha < 1)
				{
					// At 0.8 per second a fade-in from 0 takes 1.25 s; the clamp holds mAlpha at 1
					// after any overshoot.
					mAlpha+=0.8f*Time.deltaTime;
					if(mAlpha > 1)
					{
						mAlpha = 1;
					}
				}
				break;
				
				case 1:
				if(!mReadyForNextStep)
				{
					if(mButton1Forward)
					{
						// Ping-pongs between 94 and 219, the positions whose centres (110 and 235)
						// sit on the slider ends; overshoot is clamped and the direction flips. At
						// 300 units per second one 125-unit sweep takes about 0.42 s.
						mButton1Position+=ARROW_SPEED*Time.deltaTime*0.5f;
						if(mButton1Position>=(SLIDER_OFFSET_X + SLIDER_WIDTH +ARROW_WIDTH_HALF*-1))
						{
							mButton1Position = (SLIDER_OFFSET_X + SLIDER_WIDTH +ARROW_WIDTH_HALF*-1);
							mButton1Forward = false;
						}
					}
					else
					{
						mButton1Position-=ARROW_SPEED*Time.deltaTime*0.5f;
						if(mButton1Position<=(SLIDER_OFFSET_X + ARROW_WIDTH_HALF*-1))
						{
							mButton1Position = SLIDER_OFFSET_X + ARROW_WIDTH_HALF*-1;
							mButton1Forward = true;
						}			
					}
				}
				break;
				
				case 3:
				if(!mReadyForNextStep)
				{
					if(mButton2Forward)
					{
						mButton2Position+=ARROW_SPEED*Time.deltaTime;
						if(mButton2Position>=(SLIDER_OFFSET_X + SLIDER_WIDTH +ARROW_WIDTH_HALF*-1))
						{
							mButton2Position = (SLIDER_OFFSET_X + SLIDER_WIDTH +ARROW_WIDTH_HALF*-1);
							mButton2Forward = false;
						}
					}
					else
					{
						mButton2Position-=ARROW_SPEED*Time.deltaTime;
						if(mButton2Position<=(SLIDER_OFFSET_X + ARROW_WIDTH_HALF*-1))
						{
							mButton2Position = (SLIDER_OFFSET_X + ARROW_WIDTH_HALF*-1);
							mButton2Forward = true;
						}			
					}
				}
				break;
				
				case 5:
				if(!mReadyForNextStep)
				{
					if(mButton3Forward)
					{
						// With mRandomArrowSpeed near 0 this arrow can almost stop until the next
						// draw a second later.
						mButton3Position+=ARROW_SPEED*Time.deltaTime*mRandomArrowSpeed;
						if(mButton3Position>=(SLIDER_OFFSET_X + SLIDER_WIDTH +ARROW_WIDTH_HALF*-1))
						{
							mButton3Position = (SLIDER_OFFSET_X + SLIDER_WIDTH +ARROW_WIDTH_HALF*-1);
							mButton3Forward = false;
						}
					}
					else
					{
						mButton3Position-=ARROW_SPEED*Time.deltaTime*mRandomArrowSpeed;
						if(mButton3Position<=(SLIDER_OFFSET_X + ARROW_WIDTH_HALF*-1))
						{
							mButton3Position = (SLIDER_OFFSET_X + ARROW_WIDTH_HALF*-1);
							mButton3Forward = true;
						}			
					}
				}
				break;
				
				case 6:
				if(mAlpha > 0)
				{
					// At 3 per second a full fade-out takes about 0.33 s.
					mAlpha-=3f*Time.deltaTime;
					if(mAlpha < 0)
					{
							mAlpha = 0;
					}
				}
				break;
			
				case 7:
				if(mAlpha > 0)
				{
					mAlpha-=3f*Time.deltaTime;
					if(mAlpha < 0)
					{
							mAlpha = 0;
					}
				}
				break;
				
				case 9:
				break;

			}
		}
		else
		{
			switch(mCurrentStep)
			{
				case 0:
				if(mAlpha < 1)
				{
					mAlpha+=0.8f*Time.deltaTime;
					if(mAlpha > 1)
					{
						mAlpha = 1;
					}
				}
				break;
				
				case 1:
				if(mAlpha > 0)
				{
					mAlpha-=3f*Time.deltaTime;
					if(mAlpha < 0)
					{
							mAlpha = 0;
					}
				}
				break;
			}
		}

		mAnimatedArrow1Timer+=Time.deltaTime;
		mAnimatedFireTimer+=Time.deltaTime;
		
		// Frame timers reset to 0 instead of carrying the remainder, so the arrows advance at most
		// one frame per Update, roughly every 0.05 s through 0..3, and the fire every 0.08 s
		// through 0..1.
		if(mAnimatedArrow1Timer > 0.05f)
		{
			mAnimatedArrow1Index++;
			mAnimatedArrow1Timer = 0;
		}
		
		if(mAnimatedArrow1Index > 3)
		{
			mAnimatedArrow1Index = 0;
		}
		
		if(mAnimatedFireTimer > 0.08f)
		{
			mAnimatedFireIndex++;
			mAnimatedFireTimer = 0;
		}
		
		if(mAnimatedFireIndex > 1)
		{
			mAnimatedFireIndex = 0;
		}
	}
}
