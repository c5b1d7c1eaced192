/*
 * Runs the timed slow-motion minigame for a roadblock. It is a plain class, built by the roadblock
 * and updated from the roadblock's own Update. The constructor sizes and places the success window
 * from the player's upgrade level and distance, then starts the GUI minigame. Each Update lowers
 * Time.timeScale towards a floor, zooms the camera and deepens the grayscale. Play ends on
 * timeout, on a Jump press, or in winter mode when fuel runs out. The result is then sent once to
 * the component that matches the roadblock's tag, and time, zoom and grayscale are restored.
 */
using UnityEngine;

public class RoadblockMinigame 
{
	private GameObject mRoadblock;
	private GrayscaleEffect mGrayScaleEffect;
	private InGameGUI mGUI;
	
	private float mMaxTime;
	private float mStartTime;
	private float mMinTimeScale;
	private float mSpeedTimeScale;
	
	private bool mIsFinish;
	private bool mSuccess;
	
	private bool mMessageSent;

	public RoadblockMinigame(GameObject aRoadblock, float aMaxTime, float aMinTimeScale, float aTimeScaleSpeed)
	{ 

		mRoadblock = aRoadblock;

		mMaxTime = aMaxTime;
		mMinTimeScale = aMinTimeScale;
		mSpeedTimeScale = aTimeScaleSpeed;

		// Start time uses real time, so the time limit ignores the slow motion.
		mStartTime = Time.realtimeSinceStartup;
		
		mIsFinish = false;
		mSuccess = false;
		
		mMessageSent = false;

		mGrayScaleEffect = GameManager.GetInstance().mCamera.GetComponent<GrayscaleEffect>();
		mGUI = GameManager.GetInstance().mCamera.GetComponent<InGameGUI>();

		mGrayScaleEffect.enabled = true;
		mGrayScaleEffect.percentApplied = 0.0f;

		// Remaining distance fraction, floored at 0.1. For example, 300 of 1000 gives 0.7.
		float ratioDistance = 1.0f - ( StatsManager.GetAttemptDistance() / GameManager.GetInstance().GetGameProperties().mDistanceThirdSectionEnd);
		float progressLevelNormalized = 0;
		float windowSize = 0;
		float windowPosition = 0;
		if ( ratioDistance < 0.1f)
			ratioDistance = 0.1f;

		// The upgrade level, divided by 10, sets the window size. Winter loops use a random value,
		// and an unknown tag leaves it at 0, which gives the minimum size of 25.
		switch ( aRoadblock.tag)
		{
		case "MetalPanel" : 
			progressLevelNormalized = (float) StatsManager.GetRemoteLevel() / 10.0f;
			break;
		case "RubberBand" :
			progressLevelNormalized = (float) StatsManager.GetScissorsLevel() / 10.0f;
			break;
		case "Boulder" :
			progressLevelNormalized = (float) StatsManager.GetRocketLevel() / 10.0f;
			break;
		case "Train" :
			progressLevelNormalized = (float) StatsManager.GetSpringLevel() / 10.0f;
			break;
		case "WinterLoop" :
			progressLevelNormalized = Random.value;
			break;
		default :
			Debug.Log("RoadblockMinigame class wrong roadblock tag !");
			break;
		}
		// Level 4 gives 25 + 75 × 0.4 = 55. Outside winter, distance 0.7 places it at 0.7 × 55 =
		// 38.5.
		windowSize = 25.0f + 75.0f * progressLevelNormalized;
		if ( StatsManager.IsWinterMode())
		{
			windowPosition = Random.Range(0.25f, 0.75f) * windowSize;
		}
		else
		{
			windowPosition = ratioDistance * windowSize;
		}

		// The second argument is drawn between 5 and 130 minus the window size: 5 to 75 for a
		// window of 55.
		mGUI.StartMiniGame(mRoadblock, Random.Range(5.0f, 130.0f - windowSize), windowSize, windowPosition, Random.Range(140.0f, 200.0f));

	}
	
	public void Update()
	{
		float timeDiff = Time.realtimeSinceStartup - mStartTime;
		
		// Winter fuel exhaustion ends the game early while slowed, leaving mSuccess false.
		if ( StatsManager.IsWinterMode() && StatsManager.GetFuel() <= 0 && Time.timeScale < 1 )
		{
			Time.timeScale = 1.0f;
			GameManager.GetInstance().GetCameraManager().ResetZoom();
			mGrayScaleEffect.enabled = false;
			mGUI.MiniGameEnd();
			mIsFinish = true;
		}
		if(mIsFinish == false)
		{
			// The scale drops by a fixed step each frame, clamped at the floor. With a step of
			// 0.175: 1, 0.825, 0.65, and so on, reaching 0.1 on the sixth frame.
			Time.timeScale -= mSpeedTimeScale;
			if(Time.timeScale <= mMinTimeScale)
				Time.timeScale = mMinTimeScale;
			
			// Dividing the scaled deltaTime by timeScale gives roughly real frame time, so the
			// zoom speed does not shrink as time slows.
			GameManager.GetInstance().GetCameraManager().SlowMoZoomIn( 1.0f / Time.timeScale * Time.deltaTime );

			// Grayscale follows the slow-down: a scale of 0.55 with a floor of 0.1 gives 0.45 /
			// 0.9 = 0.5.
			mGrayScaleEffect.percentApplied = (1.0f - Time.timeScale) / (1.0f - mMinTimeScale);
		}
		
		if(timeDiff >= mMaxTime)
		{
			mGUI.MiniGameEnd();
			mIsFinish = true;
			mSuccess = false;
		}
		
		if(Input.GetButtonDown("Jump") && mIsFinish == false)
		{
			// A GUI result of 0 means a miss, 1 a dodge, and any other value a perfect dodge.
			int successLevel = mGUI.MiniGameEnd();
			if(successLevel == 0)
				mSuccess = false;
			else
			{
				mGUI.ShowMinigameSuccess();
				mSuccess = true;
				if ( successLevel == 1)
				{
					StatsManager.RoadblockDodged( mRoadblock, false);	// not perfect
				}
				else 
				{
					StatsManager.RoadblockDodged( mRoadblock, true);	// perfect
				}
			}			
			mIsFinish = true;
		}
		
		// mMessageSent makes the roadblock get its result once. Time scale, zoom and grayscale are
		// restored in the same step.
		if(mIsFinish == true && mMessageSent == false)
		{
			switch(mRoadblock.tag)
			{
			case "MetalPanel": 
				MetalPlate mp = mRoadblock.GetComponent<MetalPlate>();
				mp.MinigameEnd(mSuccess);
				break;
			case "Train":
				TrainManager tm = mRoadblock.GetComponent<TrainManager>();
				tm.MinigameEnd(mSuccess);
				break;
			case "RubberBand":
				RubberBand rb = mRoadblock.GetComponent<RubberBand>();
				rb.MinigameEnd(mSuccess);
				break;
			case "Boulder":
				Boulder bo = mRoadblock.GetComponent<Boulder>();
				bo.MinigameEnd(mSuccess);
				break;
			case "WinterLoop":
				WinterLoop wl = mRoadblock.GetComponent<WinterLoop>();
				wl.MinigameEnd(mSuccess);
				break;
			default:
				Debug.Log("Error in RoadblockMinigame, wrong roadblock tag : " + mRoadblock.tag);
				break;
			}
			mMessageSent = true;
			Time.timeScale = 1.0f;
			GameManager.GetInstance().GetCameraManager().ResetZoom();
			mGrayScaleEffect.enabled = false;
			
			if(mSuccess == true)
			{
				// A dodged roadblock is untagged so it is not treated as a roadblock again.
				mRoadblock.tag = "Untagged";
			}
		}
	}
}
