/*
 * Plays the end-of-race cutscene and then moves on to the "EndRaceResult" scene. Update watches
 * this object's z position. When it reaches 35, Update stops the gameplay managers, switches to
 * this section's own camera and flies the rocket forward until it hits. After the impact,
 * mTimeSinceHit drives a fixed timeline: music, the road runner animation, the pop-in finish
 * textures, the tumbleweed and finally the exit. OnGUI only reads the state that Update writes:
 * the show flag, the two size percentages and the timer. It draws the finish textures and, when
 * summer is not yet finished, an OK popup that triggers the scene change.
 */
using UnityEngine;

public class EndSection : MonoBehaviour 
{
	/// <summary>
	/// Growth and shrink rates of the finish textures, in size fraction per second of scaled time;
	/// growing is three times faster than shrinking.
	/// </summary>
	private static float UI_MAGNIFY_SPEED = 5.0f;
	private static float UI_MAGNIFY_SPEED_FAST = 15.0f;

	public Camera mCamera;
	public GameObject mWreckPrefab;
	public GameObject mAnimatedTumbleWeed;
	public GameObject mRoadrunner;

	private GameObject mWreck1;
	private GameObject mWreck2;
	private GameObject mWreck3;

	/// <summary>
	/// One-shot guards: each flag is set the first time its event fires, so Update never repeats
	/// that event.
	/// </summary>
	private bool mWallHit;
	private bool mTumbleweenAnimationStarted;
	private bool mRRAnimStarted;
	private bool mPoofFX;
	private bool mPlayedRRBeep;
	private bool mPlayedMusic;
	private GameObject mRocket;
	/// <summary>
	/// Seconds since the impact, accumulated only after the hit. The OnGUI popup (from 12 s) and
	/// the automatic exit (from 13 s) both read it.
	/// </summary>
	private float mTimeSinceHit;

	public Texture mFinishedTex;
	public Texture mWinterChaseUnlockedTex;

	public GUIStyle customLabelStyle12;
	
	public Texture mPopUpBG;
	public Texture mPopUpLeft;
	public Texture mPopUpMiddle;
	public Texture mPopUpRight;
	public Texture mPopUpTitleWarning;

	public GUIStyle customButtonOk;
	
	public Texture mBGColorPanel;
	
	/// <summary>
	/// True only when this run is the one that raised the clothing level to 3 while winter was
	/// still locked, so the second texture appears just once.
	/// </summary>
	private bool mJustUnlockedWinter;
	private bool mShowFinishedRaceTexture;

	private bool mPopupOkPressed;
	/*************************************************
	 * 	FINISH MAGNIFY
	 * **********************************************/
	
	int mSuccessState;
	/// <summary>
	/// Scale applied to the finish texture, where 1 is its native size. mSuccessState is -1 while
	/// idle, 0 while growing, 1 while shrinking and 2 when done.
	/// </summary>
	float mSuccessCurrentSizePerc;

	int mSuccessState2;
	float mSuccessCurrentSizePerc2;

	/// <summary>
	/// Delay counter that starts the second texture's magnify 0.75 s after the first one.
	/// </summary>
	float mTimerWinterToShow;
	// Use this for initialization
	void Start () 
	{
		StatsManager.EnableEndGameBonus(true);
		mPopupOkPressed = false;

		mTimerWinterToShow = 0.0f;

		mSuccessCurrentSizePerc = 0.0f;
		mSuccessState = -1;

		mSuccessCurrentSizePerc2 = 0.0f;
		mSuccessState2 = -1;

		mShowFinishedRaceTexture = false;

		mJustUnlockedWinter = false;
		// Winter is unlocked on every visit at clothing level 3; only the already-unlocked check
		// decides whether the notice is shown.
		if( (StatsManager.GetClothingLevel() == 3))
		{
			if(StatsManager.IsWinterUnlocked() == false)
				mJustUnlockedWinter = true;
			StatsManager.UnlockWinter();
		}
		mTimeSinceHit = 0.0f;
		mWallHit = false;
		mPoofFX = false;
		mCamera.enabled = false;
		mTumbleweenAnimationStarted = false;
		mRRAnimStarted = false;
		mRocket = GameManager.GetInstance().GetCoyoteManager().GetRocketObject();
		// The road runner mesh stays hidden until 1.5 s after the impact.
		mRoadrunner.transform.Find("RoadRunnerMesh").gameObject.renderer.enabled = false;
	}

	void OnGUI()
	{
		string popUpText;

		/** FINISH MAGNIFY ***/
		if(mShowFinishedRaceTexture == true)
		{
			// Keeps the texture centred on (344, 100) whatever its scale. For example, a 200 px
			// wide texture at 1.3 is 260 wide, so x = 219 + (250 - 260) / 2 = 214.
			float textureX = 219 + (((250 - mFinishedTex.width * mSuccessCurrentSizePerc) / 2));
			float textureY = 75 + (((50 - mFinishedTex.height * mSuccessCurrentSizePerc) / 2));
			Rect rect = new Rect(textureX, textureY, mFinishedTex.width * mSuccessCurrentSizePerc, mFinishedTex.height * mSuccessCurrentSizePerc);
			GUI.DrawTexture(rect, mFinishedTex); 


			if(mJustUnlockedWinter == true)
			{
				// Same centring on (344, 150) for the winter texture, using its own scale.
				float textureX2 = 213 + (((262 - mWinterChaseUnlockedTex.width * mSuccessCurrentSizePerc2) / 2));
				float textureY2 = 125 + (((50 - mWinterChaseUnlockedTex.height * mSuccessCurrentSizePerc2) / 2));
				Rect rect2 = new Rect(textureX2, textureY2, mWinterChaseUnlockedTex.width * mSuccessCurrentSizePerc2, mWinterChaseUnlockedTex.height * mSuccessCurrentSizePerc2);
				GUI.DrawTexture(rect2, mWinterChaseUnlockedTex); 
			}
		}


		/** POPUP ***/
		if(mTimeSinceHit > 12.0f && StatsManager.IsSummerFinished() == false)
		{
			popUpText = "";

			// The message depends on the build language and on whether highscores are enabled.
			// Unlisted languages fall through to the default branch.
			StatsManager.BuildLanguage l = StatsManager.GetBuildLanguage();
			
			switch(l)
			{
			case StatsManager.BuildLanguage.ENGLISH:
				if(StatsManager.mHighscoreEnabled)
					popUpText = "You have now unlocked the Desert Free Chase Mode and will no longer be able to submit highscores";
				else
					popUpText = "You have now unlocked the Desert Free Chase Mode. Your highscore will not be registered anymore.";
				break;
			case StatsManager.BuildLanguage.ENGLISH_BEST:
			default:
				if(StatsManager.mHighscoreEnabled)
					popUpText = "You have now unlocked the Desert Free Chase Mode and will no longer be able to submit highscores";
				else
					popUpText = "You have now unlocked the Desert Free Chase Mode. Your highscore will not be registered anymore.";
				break;
			}
			
			
			
			/** Grey background **/
			Rect BGRect = new Rect(0.0f, 0.0f, 688f, 375f);
			GUI.DrawTexture(BGRect, mPopUpBG);   
			
			
			/** Popup **/
			
			// Left
			Rect BGLeftRect = new Rect(144.0f, 110.0f, 16.0f, 152.0f);
			GUI.DrawTexture(BGLeftRect, mPopUpLeft); 
			
			// Middle
			Rect BGMidRect = new Rect(160.0f, 110.0f, 368.0f, 137.0f);
			GUI.DrawTexture(BGMidRect, mPopUpMiddle);   
			
			// Right
			Rect BGRightRect = new Rect(528.0f, 110.0f, 16.0f, 152.0f);
			GUI.DrawTexture(BGRightRect, mPopUpRight);   
			
			// Title
			Rect BGTitleRect = new Rect(270.0f, 120.0f, 166.0f, 30.0f);
			GUI.DrawTexture(BGTitleRect, mPopUpTitleWarning);   
			
			// Gray color bg
			Rect BGColorRect = new Rect(170.0f, 160.0f, 350.0f, 50.0f);
			GUI.DrawTexture(BGColorRect, mBGColorPanel);
			
			// Question
			Rect questionLabelRect = new Rect(175.0f, 170.0f, 340.0f, 90.0f);
			GUI.Label(questionLabelRect, popUpText, customLabelStyle12);
			
			
			/* Buttons */
			
			// Ok button
			Rect exitButtonRect = new Rect(320.0f, 205.0f, 48f, 48f);
			// mPopupOkPressed makes repeated clicks, before the new scene replaces this one,
			// compile the data and load the scene only once.
			if (GUI.Button(exitButtonRect, "", customButtonOk) && mPopupOkPressed == false)
			{
				mPopupOkPressed = true;
				StatsManager.CompileData();
				Application.LoadLevel("EndRaceResult");
				SoundFXManager.GetInstance().StopSound("TumbleWeed");
				
			}
		}
	}


	/***************************/
	/* Magnify functions */
	/***************************/

	void ProcessFinishMagnify()
	{
		// Two-phase pop: grow to at least 130%, then shrink back to exactly 100%. From 0, growing
		// at 15/s takes about 0.09 s; shrinking 0.30 at 5/s takes about 0.06 s. The last growth
		// step can overshoot 1.30. State 2 has no case, so the size stays at 1.
		switch (mSuccessState) {
		case 0:			// increse size until 100 + something
			if(mSuccessCurrentSizePerc < 1.30f)				// 130%
				mSuccessCurrentSizePerc += UI_MAGNIFY_SPEED_FAST*Time.deltaTime;
			else
				mSuccessState++;
			break;
			
		case 1:			// decrease until 100%
			if(mSuccessCurrentSizePerc > 1.0f)				// Native size
				mSuccessCurrentSizePerc -= UI_MAGNIFY_SPEED*Time.deltaTime;
			else
			{
				// Snaps to 1.0 because the last subtraction usually lands slightly below it.
				mSuccessCurrentSizePerc = 1.0f;
				mSuccessState++;
			}
			break;
			
			
		}
	}

	/// <summary>
	/// Copy of the magnify for the winter texture, with its own state and size so it can lag the
	/// first one.
	/// </summary>
	void ProcessFinishMagnify2()
	{
		switch (mSuccessState2) {
		case 0:			// increse size until 100 + something
			if(mSuccessCurrentSizePerc2 < 1.30f)				// 130%
				mSuccessCurrentSizePerc2 += UI_MAGNIFY_SPEED_FAST*Time.deltaTime;
			else
				mSuccessState2++;
			break;
			
		case 1:			// decrease until 100%
			if(mSuccessCurrentSizePerc2 > 1.0f)				// Native size
				mSuccessCurrentSizePerc2 -= UI_MAGNIFY_SPEED*Time.deltaTime;
			else
			{
				mSuccessCurrentSizePerc2 = 1.0f;
				mSuccessState2++;
			}
			break;
			
			
		}
	}

	// Update is called once per frame
	void Update () 
	{

		if(mShowFinishedRaceTexture == true)
		{
			ProcessFinishMagnify();

			if(mJustUnlockedWinter == true)
			{
				mTimerWinterToShow += Time.deltaTime;

				if(mTimerWinterToShow > 0.75f)
				{
					ProcessFinishMagnify2();
				}
				
			}
		}



		// mCamera.enabled doubles as the trigger guard, so this setup runs once. The rocket is
		// moved to a fixed start point and enlarged before the cutscene camera turns on.
		if(this.gameObject.transform.position.z <= 35.0f && mCamera.enabled == false)
		{
			GameManager.GetInstance().GetRoadrunnerManager().SetActive(false);
			GameManager.GetInstance().GetCoyoteManager().SetControl(false);
			GameManager.GetInstance().GetRoadManager().SetActive(false);
			GameManager.GetInstance().SetGameState(GameState.ROADBLOCK_END);
			GameManager.GetInstance().mCamera.GetComponent<InGameGUI>().SetActive(false);
			mRocket.transform.position = new Vector3(0.0f, 0.5f, 0.0f);
			mRocket.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			
			mCamera.enabled = true;
			SoundFXManager.GetInstance().ManageRocketSound(0.0f, false);
		}
		
		// The rocket advances 70 units per second along z until the impact.
		if(mWallHit == false && mCamera.enabled == true)
		{
			mRocket.transform.position += new Vector3(0.0f, 0.0f, 70.0f * Time.deltaTime);
		}
		
		// Fires when the rocket is within 1 unit in front of this object, or past it; mWallHit
		// limits it to once.
		if(this.gameObject.transform.position.z - mRocket.transform.position.z <= 1.0f && mWallHit == false)
		{
			SoundFXManager.GetInstance().ManageRocketSound(0.0f, false);
			SoundFXManager.GetInstance().PlaySound("Explosion");
			SoundFXManager.GetInstance().PlaySound("Debris");
			
			
			mWallHit = true;
			
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, mRocket, new Vector3(0.0f, 0.0f, 0.0f), false);
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(2, mRocket, new Vector3(0.0f, 0.0f, 0.0f), false);

			// The coyote is unparented before the rocket's renderers are switched off, so it stops
			// following the rocket. It is then reset in rotation and placed at the wall for the
			// wall-end animation.
			GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().transform.parent = null;
			GameManager.GetInstance().SetRenderers(mRocket, false);
			GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().animation.Stop();
			GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject().transform.position = this.gameObject.transform.position;
			GameManager.GetInstance().GetCoyoteManager().PlayCoyoteWallEnd();
			
			
			
			// Three wreck copies spawn at fixed offsets around this object's position.
			mWreck1 = (GameObject)Instantiate(mWreckPrefab, this.gameObject.transform.position + new Vector3(-0.5f, 1.5f, 0.0f), this.gameObject.transform.rotation);
			mWreck2 = (GameObject)Instantiate(mWreckPrefab, this.gameObject.transform.position + new Vector3(-0.7f, 1.0f, 0.0f), this.gameObject.transform.rotation);
			mWreck3 = (GameObject)Instantiate(mWreckPrefab, this.gameObject.transform.position + new Vector3(0.5f, 0.7f, 0.0f), this.gameObject.transform.rotation);
			
			// Each child piece gets a random impulse and spin. The int overload of Random.Range
			// excludes its max, so x falls in -8 to 7 and y is 2 or 3. Torque is 0 to 150 on each
			// axis.
			for(int i = 0; i < mWreck1.transform.GetChildCount(); ++i)
			{
				mWreck1.transform.GetChild(i).gameObject.rigidbody.AddForce(new Vector3(Random.Range(-8, 8), Random.Range(2, 4), Random.Range(-5, -15)), ForceMode.Impulse);
				mWreck1.transform.GetChild(i).gameObject.rigidbody.AddTorque(new Vector3(Random.value * 150, Random.value * 150, Random.value * 150));
			}
			
			for(int i = 0; i < mWreck2.transform.GetChildCount(); ++i)
			{
				mWreck2.transform.GetChild(i).gameObject.rigidbody.AddForce(new Vector3(Random.Range(-8, 8), Random.Range(2, 4), Random.Range(-5, -20)), ForceMode.Impulse);
				mWreck2.transform.GetChild(i).gameObject.rigidbody.AddTorque(new Vector3(Random.value * 150, Random.value * 150, Random.value * 150));
			}
			
			for(int i = 0; i < mWreck3.transform.GetChildCount(); ++i)
			{
				mWreck3.transform.GetChild(i).gameObject.rigidbody.AddForce(new Vector3(Random.Range(-8, 8), Random.Range(2, 4), Random.Range(-10, -25)), ForceMode.Impulse);
				mWreck3.transform.GetChild(i).gameObject.rigidbody.AddTorque(new Vector3(Random.value * 150, Random.value * 150, Random.value * 150));
			}
		}
		
		// Timeline after the impact, in seconds of mTimeSinceHit: music at 0.9, road runner at
		// 1.5, finish texture at 4, tumbleweed at 6.5, popup at 12, automatic exit at 13.
		if(mWallHit == true && mCamera.enabled == true)
		{
			mTimeSinceHit += Time.deltaTime;
			
			if(mTimeSinceHit > 6.50f && mTumbleweenAnimationStarted == false)
			{
				SoundFXManager.GetInstance().PlaySoundLooping("TumbleWeed");
				mAnimatedTumbleWeed.animation.Play("Roll");
				mTumbleweenAnimationStarted = true;
			}
			
			if(mTimeSinceHit >= 0.90f && mPlayedMusic == false)
			{
				mPlayedMusic = true;
				GameManager.GetInstance().SetSuccessMusic();
			}

			// The road runner mesh is shown and its "Ending" clip started once.
			if(mTimeSinceHit > 1.50f && mRRAnimStarted == false)
			{
				mRoadrunner.transform.Find("RoadRunnerMesh").gameObject.renderer.enabled = true;
				mRoadrunner.animation.Play("Ending");
				mRRAnimStarted = true;
			}
			
			// Cues run on the clip's own time: beep at 1.0 s, speed-boost sound and effect at 1.75
			// s, mesh hidden from 1.95 s. Once the clip stops, the mesh stays hidden.
			if(mRoadrunner.animation.IsPlaying("Ending") == true)
			{
				if(mRoadrunner.animation["Ending"].time >= 1.0f && mPlayedRRBeep == false)
				{
					mPlayedRRBeep = true;
					SoundFXManager.GetInstance().PlaySound("BeepBeep");	
				}
				
				if(mRoadrunner.animation["Ending"].time >= 1.75f && mPoofFX == false)
				{
					mPoofFX = true;
					
					SoundFXManager.GetInstance().PlaySound("RoadRunnerSpeedBoost");
					GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(21, mRoadrunner, new Vector3(0.0f, 0.5f, 0.0f), false);
				}
				
				if(mRoadrunner.animation["Ending"].time >= 1.95f)
					mRoadrunner.transform.Find("RoadRunnerMesh").gameObject.renderer.enabled = false;
			}
			else if(mRRAnimStarted == true)
				mRoadrunner.transform.Find("RoadRunnerMesh").gameObject.renderer.enabled = false;
			
			if(mTimeSinceHit > 4.0f)
			{
				mShowFinishedRaceTexture = true;

				// Both magnify machines start together only on the first frame past 4 s. The
				// second one still waits on mTimerWinterToShow and on mJustUnlockedWinter, because
				// Update only advances it when that flag is set.
				if(mSuccessState < 0)
				{
					mSuccessState = 0;
					mSuccessState2 = 0;
				}
			}
			
			// When summer is finished no popup is drawn, so this automatic load is the exit.
			// Otherwise the popup's OK button is.
			if(mTimeSinceHit > 13.0f && StatsManager.IsSummerFinished())
			{
				StatsManager.CompileData();
				Application.LoadLevel("EndRaceResult");
				SoundFXManager.GetInstance().StopSound("TumbleWeed");
			}
		}
	}
}
