/*
 * Shows the end-of-race results panel, records the attempt's highscore and routes the player to
 * the next scene. Start snapshots the attempt's score parts from StatsManager, sets the summer or
 * winter look and may request a game key. Update drives the camera fly-in state machine and the
 * local highscore update. Once a game key is ready it submits the online score, and a successful
 * higher score starts the "submitted" popup. OnGUI redraws the score table from the snapshot every
 * GUI event and shows the exit buttons once any pending key request has finished; mChoiceMade
 * makes the first choice final.
 */
using UnityEngine;

public class EndRaceResultGUI : MonoBehaviour {

	public GameObject mPanel;
	public Camera mCamera;

	public GUIStyle customLabelTitleStyle;
	public GUIStyle customLabelTextStyle;
	
	public GUIStyle mButtonStyleContinue;
	public GUIStyle mButtonStyleTryAgain;
	public GUIStyle mButtonStyleTryAgainWinter;
	public GUIStyle mButtonStyleQuit;
	public GUIStyle mButtonStyleQuitWinter;
	
	public Texture mDoubleDot;
	public Texture mCross;

	public Texture mTextureColor01;
	public Texture mTextureColor02;
	public Texture mTextureColor03;
	public Texture mTextureLineColor01;
	public Texture mTextureDecoSplash;
	
	public Texture mTitleResults;
	public Texture mTitleTime;
	public Texture mTitleTimeBonus;
	public Texture mTitleCredits;
	public Texture mTitleFinishedBonus;
	public Texture mTitleRoadRunner;
	public Texture mTitleObstacles ;
	public Texture mTitleRoadBlock;
	public Texture mTitleSubTotal;	
	public Texture mTitleTimeMultilier;	
	public Texture mTitleTotalScore;	
	public Texture mHighscoreSubmitted;
	public Texture mTitleHighscore;
	
	public Texture mIconSun;
	public Texture mIconSnow;
	public Texture mIconEgal;
	public Texture mIconPlus;
	
	public Material mSandMaterial;
	public Material mSnowMaterial;
	
	public Material mSkyboxSummerMaterial;
	public Material mSkyboxWinterMaterial;

	public GameObject mGround;
	public GameObject mSnowMesh;
	
	public bool mScoreSent;
	public bool mChoiceMade;

	/// <summary>
	/// Elapsed time in camera state 4, reset to 0 on each state change; only state 4 reads it.
	/// </summary>
	private float mMoveTimer;
	/// <summary>
	/// mPopupTime and mPopupOffset start counting only after mPopupDone is set, and drive the rise
	/// and lifetime of the submitted banner.
	/// </summary>
	private float mPopupTime;
	private float mPopupOffset;
	
	/// <summary>
	/// Camera state machine stepped in Update. OnGUI also reads it, to draw only in state 2 when
	/// the screen size differs from the design size.
	/// </summary>
	private int mState;
	private bool mPopupDone;
	private float mTimeSinceStart;
	/// <summary>
	/// Shared by the summer and winter checks in Update, so at most one local highscore is written
	/// per load of this scene.
	/// </summary>
	private bool mBasicHighscoreSent;
	
	//Score keep
	private int mEndGameBonus;
	/// <summary>
	/// Snapshot taken once in Start, so the table OnGUI draws stays fixed even if StatsManager
	/// changes later.
	/// </summary>
	private int mTimeBonusKeep;
	private int mCreditPointsKeep;
	private int mObstaclePointsKeep;
	private int mRoadblockPointsKeep;
	private int mRoadrunnerPointsKeep;
	private int mDistanceKeep;
	private int mAttempTScoreKeep;
	private int mFinalScoreKeep;
	
	private int attemptMinutes;
	private int attemptSeconds;
	
	/// <summary>
	/// Shift applied to the GUI group origin in both layout branches of OnGUI.
	/// </summary>
	private static int GROUP_OFFSET_Y = -80;
	private static int GROUP_OFFSET_X = -60;
	
	/// <summary>
	/// Reference resolution. OnGUI scales all GUI coordinates from this size to the real screen.
	/// </summary>
	private float designWidth = 688.0f; 
	private float designHeight = 375.0f; 

	private string mDEBUG = "";
	
	// Use this for initialization
	void Start () 
	{
		StatsManager.RecoverProgression();
		
		mBasicHighscoreSent = false;
		
		mPopupTime = 0f;
		mPopupOffset = 0F;
		
		mChoiceMade = false;
		mScoreSent = false;
		mPopupDone = false;
		
		// Start places the camera at the final snap point. Update's state 0 moves it to
		// CameraStart on the first frame.
		Transform splashCamSnap = mPanel.transform.Find("CameraSnap");
		mCamera.transform.position = splashCamSnap.position;
	
		Transform camlookAt = mPanel.transform.Find("CameraLookAt");
		
		// A game key is requested only for a named player with highscores enabled, and only for a
		// winter race or an unfinished summer. OnGUI's button condition is the exact complement of
		// this test or a ready key, so the buttons never wait for a key nobody asked for.
		if(StatsManager.mHighscoreEnabled && StatsManager.GetUserName() != "")
		{
			if(!StatsManager.IsSummerFinished() || StatsManager.IsWinterMode())
			{				
            	StatsManager.RequestGameKey();
			} 
		}

						
		// Winter mode shows the snow mesh and gives the ground the snow material; summer hides the
		// snow and uses sand.
		if (StatsManager.IsWinterMode())
		{
			RenderSettings.skybox = mSkyboxWinterMaterial;
			mSnowMesh.renderer.enabled = true;
			mGround.renderer.material = mSnowMaterial;
		}
		else
		{
			RenderSettings.skybox = mSkyboxSummerMaterial;
			mSnowMesh.renderer.enabled = false;
			mGround.renderer.material = mSandMaterial;
		}


	    mEndGameBonus = StatsManager.GetEndRaceBonus();

		mTimeBonusKeep = StatsManager.GetAttemptTimeBonusPoints();
		mCreditPointsKeep = StatsManager.GetAttemptCreditsPoints();
		mObstaclePointsKeep = StatsManager.GetAttemptObstaclePoints();
		mRoadblockPointsKeep = StatsManager.GetAttemptRoadblockPoints();
		mRoadrunnerPointsKeep = StatsManager.GetAttemptRoadrunnerPoints();
		mDistanceKeep = StatsManager.GetDistanceMultiplier();
		
		mAttempTScoreKeep = StatsManager.GetAttemptScore();
		mFinalScoreKeep = StatsManager.GetMultipliedAttemptScore();  	

    
		// Splits the attempt time into whole minutes and seconds, both rounded down: 125.7 s gives
		// 2 minutes and 5 seconds.
		attemptMinutes = Mathf.FloorToInt(StatsManager.GetAttemptTime()/60f);
		attemptSeconds = Mathf.FloorToInt(StatsManager.GetAttemptTime()%60f);		
	}
	
	void OnGUI()
	{	
		// Compute a fill-screen matrix
		Vector3 position= Vector3.zero;
		Quaternion rotation= Quaternion.identity;
		// Scale factor from design to real pixels: a 1376x750 screen gives (2, 2, 1), so every
		// rect below is given in 688x375 units.
		Vector3 vec= new Vector3((Screen.width/designWidth),
								 (Screen.height/designHeight),
								 1.0f);
		GUI.matrix = Matrix4x4.TRS(position, rotation, vec);
		
		Transform bonusGroup = mPanel.transform.Find("Instruction1");
		// Projects the panel's Instruction1 anchor to screen space, so the table follows the 3D
		// panel while the camera moves.
		Vector2 pos = mCamera.WorldToScreenPoint(bonusGroup.position);
		
		// When the screen differs from the design size, nothing is drawn until the camera reaches
		// state 2, and the group then sits at a fixed spot. The early return skips BeginGroup and
		// also the EndGroup at the end of the method, so the two calls stay paired.
		if(Screen.width != designWidth || Screen.height != designHeight)
		{
			if(mState != 2)
			{
				return;
			}
			else
			{
				// With the offsets this origin is (-4.6, -10.4).
				Rect groupRectL = new Rect(55.40f+GROUP_OFFSET_X,69.6f+GROUP_OFFSET_Y,designWidth,designHeight);
				GUI.BeginGroup(groupRectL);
			}
		}
		else
		{
			// WorldToScreenPoint measures y from the bottom and GUI measures it from the top, so y
			// is flipped against the design height. That equals the screen height here, because
			// this branch runs only at design size.
			Rect groupRect = new Rect(pos.x+GROUP_OFFSET_X,375-pos.y+GROUP_OFFSET_Y,designWidth,designHeight);
			GUI.BeginGroup(groupRect);
		}
		
		// Row backgrounds, separator lines and the vertical divider at x 279 split the table into
		// a label column and a value column.
		Rect bkg1 = new Rect(80, 75, 400, 24);
		GUI.DrawTexture (bkg1,mTextureColor01);	
		
		Rect bkg2 = new Rect(80, 123, 400, 24);
		GUI.DrawTexture (bkg2,mTextureColor01);
		
		Rect bkg3 = new Rect(80, 171, 400, 24);
		GUI.DrawTexture (bkg3,mTextureColor01);
		
		Rect bkg4 = new Rect(80, 223, 400, 24);
		GUI.DrawTexture (bkg4,mTextureColor01);
		
		Rect line1 = new Rect(80, 195, 400, 2);
		GUI.DrawTexture (line1,mTextureLineColor01);
		
		Rect line2 = new Rect(80, 221, 400, 2);
		GUI.DrawTexture (line2,mTextureLineColor01);	
		
		Rect line3 = new Rect(80, 271, 400, 2);
		GUI.DrawTexture (line3,mTextureLineColor01);	
		
		Rect bkg5 = new Rect(80, 273, 400, 46);
		GUI.DrawTexture (bkg5,mTextureColor03);	
			
		Rect line4 = new Rect(80, 319, 400, 2);
		GUI.DrawTexture (line4,mTextureLineColor01);	
		
		Rect line5 = new Rect(279, 75, 2, 246);
		GUI.DrawTexture (line5,mTextureLineColor01);
		

		Rect splash = new Rect(67, 164, 230, 206);
		GUI.DrawTexture (splash,mTextureDecoSplash);	
		
		Rect title = new Rect(210, 43, 140, 28);
		GUI.DrawTexture (title,mTitleResults);	
		
		Rect time = new Rect(355, 51, 50, 14);
		GUI.DrawTexture (time,mTitleTime);	
		
		Rect timebonus = new Rect(137, 80, 94, 14);
		GUI.DrawTexture (timebonus,mTitleTimeBonus);	
		
		Rect credits = new Rect(130, 104, 108, 14);
		GUI.DrawTexture (credits,mTitleCredits);
		
		Rect roadrunner = new Rect(125, 128, 116, 14);
		GUI.DrawTexture (roadrunner,mTitleRoadRunner);
		
		Rect obstacles = new Rect(108, 152, 152, 14);
		GUI.DrawTexture (obstacles,mTitleObstacles );
		
		Rect roadblock = new Rect(102, 176, 164, 14);
		GUI.DrawTexture (roadblock,mTitleRoadBlock);
		
		Rect subtotal = new Rect(143, 200, 82, 18);
		GUI.DrawTexture (subtotal,mTitleSubTotal);
		
		Rect timemultiplier = new Rect(118, 228, 130, 14);
		GUI.DrawTexture (timemultiplier,mTitleTimeMultilier);
		
		Rect endbonus = new Rect(121, 253, 128, 16);
		GUI.DrawTexture (endbonus,mTitleFinishedBonus);
		
		Rect totalscore = new Rect(103, 285, 152, 24);
		GUI.DrawTexture (totalscore,mTitleTotalScore);
		
		float score1total = 0f;
		float score2total = 0f;

		Rect highscore = new Rect(78, 343, 98, 18);
		GUI.DrawTexture (highscore,mTitleHighscore);
		
		Rect iconSun = new Rect(172, 335, 32, 32);
		GUI.DrawTexture (iconSun,mIconSun);
		
		// Combined highscore, shown after the equals sign in winter mode only.
		int fullScore = StatsManager.GetSummerHighscore()+ StatsManager.GetWinterHighscore();

		// A WriteNumbersSmall call with false is used only for its return value, which the code
		// treats as the drawn width. The call with true draws the digits.
		score1total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(413,49),""+StatsManager.GetSummerHighscore(),false);
		
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(187,343),""+StatsManager.GetSummerHighscore(),true);
		
		// Winter mode extends the highscore row to "summer + winter = total". With a summer width
		// of 40, the plus sign sits at 232, the snow icon at 248 and the winter digits at 264.
		if(StatsManager.IsWinterMode())
		{
			Rect plus = new Rect(187+score1total+5, 343, 16, 16);
			GUI.DrawTexture (plus,mIconPlus);
			
			Rect iconSnow = new Rect(187+score1total+21, 335, 32, 32);
			GUI.DrawTexture (iconSnow,mIconSnow);
			
			score2total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(413,49),""+StatsManager.GetWinterHighscore(),false);
				
			NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(187+score1total+37,343),""+StatsManager.GetWinterHighscore(),true);
			
			// The equals sign comes 5 units after the winter digits, and the total 18 units
			// further on.
			Rect egal = new Rect(187+score1total+37+score2total+5, 343, 16, 16);
			GUI.DrawTexture (egal,mIconEgal);
			NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(187+score1total+37+score2total+23,343),""+fullScore,true);
		}

		float score3total = 0f;

		// Minutes below 10 get a leading zero, so 7 prints as "07". The width of the padded string
		// places the colon.
		if(attemptMinutes < 10)
		{
			score3total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(413,49),"0"+attemptMinutes,false);	
			NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(413,49),"0"+attemptMinutes,true);	
		}
		else
		{
			score3total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(413,49),""+attemptMinutes,false);	
			NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(413,49),""+attemptMinutes,true);
		}
		
		// The colon overlaps the minutes by 2 units. The seconds begin 12 units past the minutes
		// (16 for the colon, less 4) and are padded the same way.
		Rect doubledot = new Rect(413+score3total-2,49,16,16);
		GUI.DrawTexture (doubledot,mDoubleDot);
		
		if(attemptSeconds < 10)
		{
			NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(413+score3total+16-4,49),"0"+attemptSeconds,true);	
		}
		else
		{
			NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(413+score3total+16-4,49),""+attemptSeconds,true);	
		}
		// Each value is centred in the 180-wide column starting at x 288: a width of 60 gives x =
		// 288 + 60 = 348.
		score1total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(340,254),""+mTimeBonusKeep,false);	
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(288+((180-score1total)/2.0f),79),""+mTimeBonusKeep,true);	
	
		score1total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(340,254),""+mCreditPointsKeep,false);	
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(288+((180-score1total)/2.0f),103),""+mCreditPointsKeep,true);	
	
		score1total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(340,254),""+mRoadrunnerPointsKeep,false);	
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(288+((180-score1total)/2.0f),127),""+mRoadrunnerPointsKeep,true);	

		score1total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(340,254),""+mObstaclePointsKeep,false);	
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(288+((180-score1total)/2.0f),151),""+mObstaclePointsKeep,true);	

		score1total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(340,254),""+mRoadblockPointsKeep,false);	
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(288+((180-score1total)/2.0f),175),""+mRoadblockPointsKeep,true);	
	
		score1total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(340,254),""+mAttempTScoreKeep,false);	
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(288+((180-score1total)/2.0f),201),""+mAttempTScoreKeep,true);	
	
		score1total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(340,254),""+mDistanceKeep,false);	
		// Adds the 16-wide cross icon to the width, so the icon and the multiplier digits are
		// centred together.
		score1total+=16;
		
		Rect distanceIconRect = new Rect(288+((180-score1total)/2.0f),226,16,16);
		GUI.DrawTexture (distanceIconRect,mCross);
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(288+((180-score1total)/2.0f)+16,226),""+mDistanceKeep,true);	
		
		score1total = NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(340,254),""+mEndGameBonus,false);	
		NumberWriter.GetInstance().WriteNumbersSmall(new Vector2(288+((180-score1total)/2.0f),251),""+mEndGameBonus,true);	
	
		// The displayed total is the multiplied attempt score plus the end-race bonus. Update's
		// summer highscore test uses the same sum, and its winter test leaves the bonus out.
		int finalScore = mFinalScoreKeep + mEndGameBonus;
		
		score1total = NumberWriter.GetInstance().WriteNumbersBig(new Vector2(340,254),""+finalScore,false);	
		NumberWriter.GetInstance().WriteNumbersBig(new Vector2(288+((180-score1total)/2.0f),280),""+finalScore,true);	
		
		//Animated RECEIVED      
		 
		if(mPopupDone && mPopupTime < 1f)
		{
			// The banner shows for one second after a successful higher-score submit. It rises by
			// mPopupOffset, which Update grows by 15 units per second.
			Rect pleaseWaitRect = new Rect(230, 255-mPopupOffset, 362, 30);
			GUI.DrawTexture (pleaseWaitRect,mHighscoreSubmitted);
		}
		
		// mChoiceMade hides every button after the first choice, so a second click or Space press
		// during the fade can't load another level or save twice.
		if(!mChoiceMade)
		{
			if(StatsManager.IsGameKeyReady() || StatsManager.GetUserName() == "" || !StatsManager.mHighscoreEnabled || (StatsManager.IsSummerFinished() && !StatsManager.IsWinterMode()))
			{
				// Each button is hidden while CameraUtilsHolder reports an active zoom, so nothing
				// can be chosen during the camera fly-in.
				if(StatsManager.IsWinterMode())
				{
					if(!CameraUtilsHolder.GetInstance().IsZoomActive())
					{
					    Rect tryAgainw = new Rect(520, 262, 166, 57);
						// Space triggers the retry or continue button as well. The quit buttons
						// react only to a click.
						if(GUI.Button(tryAgainw ,"",mButtonStyleTryAgainWinter)  || Input.GetKeyDown(KeyCode.Space)) 
						{
							// Winter highscore values are written to PlayerPrefs before the scene
							// changes. Only the retry path also calls ResetGame.
							PlayerPrefs.SetInt("HighscoreWinter",StatsManager.GetWinterHighscore());
							PlayerPrefs.SetInt("HighscoreWinterSent",StatsManager.GetWinterHighscoreSent());
							
							StatsManager.ResetGame();
							mChoiceMade = true;
							SoundFXManager.GetInstance().PlaySound("MenuSelect");
							CameraUtilsHolder.GetInstance().FadeOutLoadLevel("GameWinter");
							StatsManager.EnableEndGameBonus(false);
						}
					}
					
					if(!CameraUtilsHolder.GetInstance().IsZoomActive())
					{
					    Rect quitw = new Rect(565, 320, 85, 56);
						if(GUI.Button(quitw ,"",mButtonStyleQuitWinter) ) 
						{
							PlayerPrefs.SetInt("HighscoreWinter",StatsManager.GetWinterHighscore());
							PlayerPrefs.SetInt("HighscoreWinterSent",StatsManager.GetWinterHighscoreSent());
							
							mChoiceMade = true;
							SoundFXManager.GetInstance().PlaySound("MenuSelect");
							CameraUtilsHolder.GetInstance().FadeOutLoadLevel("MainMenu");
							StatsManager.EnableEndGameBonus(false);
						}
					}
				}
				else
				{
					// In summer, an enabled end-game bonus turns the main button into Try Again,
					// which ends the summer and banks the attempt's money. Otherwise it shows
					// Continue, which only counts the attempt and saves.
					if(StatsManager.IsEnableEndGameBonus())
					{
						if(!CameraUtilsHolder.GetInstance().IsZoomActive())
						{
						    Rect tryAgain = new Rect(520, 262, 166, 57);
							if(GUI.Button(tryAgain ,"",mButtonStyleTryAgain)  || Input.GetKeyDown(KeyCode.Space)) 
							{
								mChoiceMade = true;
								StatsManager.SummerFinished();                              

								// Money is added and the attempt counted before SaveProgression,
								// so the save includes both.
								StatsManager.AddMoney(StatsManager.GetAttemptMoney());
								StatsManager.IncreaseAttemptNb();                         
								StatsManager.SaveProgression(); 

								SoundFXManager.GetInstance().PlaySound("MenuSelect");
								SoundFXManager.GetInstance().StopSound("TrainLoop");
								CameraUtilsHolder.GetInstance().FadeOutLoadLevel("UpgradeMenu");
								// Every exit path turns the end-game bonus off after its own
								// checks of it have run.
								StatsManager.EnableEndGameBonus(false);
							}
						}
					}
					else
					{
						if(!CameraUtilsHolder.GetInstance().IsZoomActive())
						{
						    Rect cont = new Rect(535, 265, 144, 55);
							if(GUI.Button(cont ,"",mButtonStyleContinue)  || Input.GetKeyDown(KeyCode.Space)) 
							{
								mChoiceMade = true;
								StatsManager.IncreaseAttemptNb();                         
								StatsManager.SaveProgression(); 

								SoundFXManager.GetInstance().PlaySound("MenuSelect");
								SoundFXManager.GetInstance().StopSound("TrainLoop");
								CameraUtilsHolder.GetInstance().FadeOutLoadLevel("UpgradeMenu");
								StatsManager.EnableEndGameBonus(false);
							}
						}
					}
				    

					
					if(!CameraUtilsHolder.GetInstance().IsZoomActive())
					{
					    Rect quit = new Rect(565, 320, 85, 56);
						// Quitting in summer counts the attempt and, when the end-game bonus is
						// on, also ends the summer and banks the money, as Try Again does, before
						// saving and returning to the main menu.
						if(GUI.Button(quit ,"",mButtonStyleQuit) ) 
						{
							mChoiceMade = true;
							StatsManager.IncreaseAttemptNb();

							if(StatsManager.IsEnableEndGameBonus())
							{
								StatsManager.SummerFinished();         
								StatsManager.AddMoney(StatsManager.GetAttemptMoney());
							}
							
							StatsManager.SaveProgression(); 
							
							SoundFXManager.GetInstance().PlaySound("MenuSelect");
							SoundFXManager.GetInstance().StopSound("TrainLoop");
							CameraUtilsHolder.GetInstance().FadeOutLoadLevel("MainMenu");
							StatsManager.EnableEndGameBonus(false);
						}
					}
					
					
				}
				
			
		}
		}

		// Closes the group opened in either layout branch above.
		GUI.EndGroup();
	}

	void Update () 
	{
		// Read by the score-result check, which waits at least 1.5 s after load.
		mTimeSinceStart += Time.deltaTime;
		
		if(mPopupDone)
		{
			mPopupOffset += 15f * Time.deltaTime;
			mPopupTime += Time.deltaTime;
		}
		
		// Local summer highscore: set once, only for an unfinished summer whose attempt total
		// including the end-race bonus beats the stored value.
		if(!StatsManager.IsWinterMode() && !StatsManager.IsSummerFinished() && !mBasicHighscoreSent && StatsManager.GetSummerHighscore() < StatsManager.GetMultipliedAttemptScore() + StatsManager.GetEndRaceBonus())
		{
			mBasicHighscoreSent = true;
			StatsManager.SetSummerHighscore();
		}
		
		// Local winter highscore: compares the multiplied attempt score alone, without the
		// end-race bonus.
		if(StatsManager.IsWinterMode() && !mBasicHighscoreSent && StatsManager.GetWinterHighscore() < StatsManager.GetMultipliedAttemptScore())
		{
			mBasicHighscoreSent = true;
			StatsManager.SetWinterHighscore();
		}
		
		if(StatsManager.mHighscoreEnabled)
		{
		// The score is submitted once, as soon as the key is ready. A summer race submits only
		// while the summer is unfinished, and a winter race always submits. mScoreSent keeps this
		// from repeating.
		if(StatsManager.IsGameKeyReady() && !mScoreSent)
		{
			if(!StatsManager.IsWinterMode())
			{
				if(!StatsManager.IsSummerFinished())
				{
					mScoreSent = true;
					StatsManager.SendScore();
				}
			}
			else
			{
				mScoreSent = true;
				StatsManager.SendScore();
			}
		}
		
		// While the result stays ready and is not "success" with a higher score, mPopupDone stays
		// false and this check runs again every frame.
		if(!mPopupDone && mScoreSent && StatsManager.IsSendScoreResultReady() && mTimeSinceStart > 1.5f)
		{
			// Look for a OK responce
		
            string result = StatsManager.GetSendScoreResult();
			
				if(result == "success")
				{
                 
					if(StatsManager.mGotHigherScore)
					{
						mPopupDone = true;
					}
				}
		}
			
		}

		// The camera flies from CameraStart to CameraArrives (state 0), then to CameraSnap (state
		// 1), and state 2 holds. State 3 moves to CameraEnd, and state 4 moves the panel on and
		// returns to state 1.
		switch(mState)
		{
			case 0 : 
				mCamera.transform.position = mPanel.transform.Find("CameraStart").position;
				CameraUtilsHolder.GetInstance().MoveToOut(mCamera, mPanel.transform.Find("CameraArrives"), new Vector3(0,0,0), 1f,false,true);
				mState++;
				mMoveTimer = 0;
			break;
			
			case 1 : 
				// Each move starts only after the previous zoom has finished, so the moves run in
				// order rather than overlapping.
				if(!CameraUtilsHolder.GetInstance().IsZoomActive())
				{
					CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mPanel.transform.Find("CameraSnap"),new Vector3(0,0,0), 0.5f,false,true);
					mState++;
					mMoveTimer = 0;
				}
			break;
			
			case 2 : 
		
			break;
			
			case 3 : 
			
					if(!CameraUtilsHolder.GetInstance().IsZoomActive())
					{
						CameraUtilsHolder.GetInstance().MoveToInOut(mCamera, mPanel.transform.Find("CameraEnd"), new Vector3(0,0,0), 1f,false,false);
						mState++;
						mMoveTimer = 0;
					}
					
						

			break;
			
			case 4: 
			
				mMoveTimer += Time.deltaTime;
			
				if(mMoveTimer >= 0.5f)
				{
					// Moves the panel so that CameraArrives, at its local offset, lands on the old
					// CameraEnd position, provided the panel is not rotated or scaled. State 1
					// then snaps the camera onto the moved panel.
					mPanel.transform.position = mPanel.transform.Find("CameraEnd").position - mPanel.transform.Find("CameraArrives").localPosition;	
					mState = 1;
				}
				
			
			break;		
		
		}
	}
}
