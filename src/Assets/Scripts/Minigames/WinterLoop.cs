using UnityEngine;

/// <summary>
/// Winter roadblock. The minigame starts once the object passes z 75, and the loop animation starts
/// at z 5.
/// </summary>
public class WinterLoop : MonoBehaviour 
{
	private RoadblockMinigame mMinigameManager;

	private bool mReadyToMinigame;
	private bool mMinigameEnd;
	private bool mSuccess;

	private bool mLoopStarted;
	private bool mLoopDone;

	void OnDisable()
	{
		Time.timeScale = 1.0f;
		// The road removes the roadblock behind the coyote: finish what the coyote started on it
		if(mLoopStarted == true && mLoopDone == false)
		{
			EndLoop();
		}
	}

	// Use this for initialization
	void Start () 
	{
		mMinigameManager = null;

		mReadyToMinigame = false;
		mMinigameEnd = false;
		mSuccess = false;

		mLoopStarted = false;
		mLoopDone = false;
	}

	// Update is called once per frame
	void Update () 
	{
		// This is stepped before the trigger below, so a newly created minigame first updates on
		// the next frame.
		if(mMinigameManager != null)
			mMinigameManager.Update();

		if(this.gameObject.transform.position.z < 75.0f && mReadyToMinigame == false)
		{
			mReadyToMinigame = true;

			// Initialize the minigame
			float timeScaleSpeed = 0.175f;
			// Slow-down speed scales with road speed against 80. At speed 40, 0.175 becomes 0.0875
			// per frame.
			float ratio = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / 80.0f;
			timeScaleSpeed *= ratio;

			// 3 seconds of real time, with time slowed to no less than 0.1.
			mMinigameManager = new RoadblockMinigame(this.gameObject, 3.0f, 0.1f, timeScaleSpeed);
		}

		// The coyote reaches the loop
		if(mMinigameEnd == true && mLoopStarted == false && this.gameObject.transform.position.z <= 5.0f)
		{
			// Set on every branch so this block runs only once.
			mLoopStarted = true;
			if(mSuccess == true)
			{
				this.gameObject.tag = "Untagged";
				GameManager.GetInstance().GetCoyoteManager().PlayWinterLoop();
			}
			else if(StatsManager.GetFuel() > 0)
			{
				GameManager.GetInstance().GetCoyoteManager().SetControl(false);
				GameManager.GetInstance().GetCoyoteManager().PlayLoopFail();
			}
			else
			{
				// Out of fuel: the winter death is already playing
				mLoopDone = true;
			}
		}

		if(mLoopStarted == true && mLoopDone == false)
		{
			GameObject lCoyote = GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject();
			// The loop ends when its animation is no longer playing.
			if(mSuccess == true && lCoyote.animation.IsPlaying("Winter_IceLoop") == false)
			{
				EndLoop();
			}
			else if(mSuccess == false && lCoyote.animation.IsPlaying("Winter_FallLoop") == false)
			{
				EndLoop();
			}
		}
	}

	private void EndLoop()
	{
		mLoopDone = true;
		if(mSuccess == true)
		{
			GameManager.GetInstance().GetCoyoteManager().PlayWinterRun();
		}
		else
		{
			// CoyoteManager's winter loop plays the winter death when the fuel is gone, then EndRaceResult
			StatsManager.SetFuel(0.0f);
		}
	}

	/// <summary>
	/// Called by RoadblockMinigame with the result. The loop itself only reacts once the object
	/// reaches z 5.
	/// </summary>
	public void MinigameEnd(bool aSuccess)
	{
		this.mMinigameEnd = true;
		this.mSuccess = aSuccess;
	}
}
