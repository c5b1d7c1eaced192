/*
 * Runs the metal-plate roadblock. When its z reaches 90 it plays "Out", then idles with its lights
 * on and starts a RoadblockMinigame, which it ticks from its own Update. The minigame reports back
 * through MinigameEnd. On success the plate plays "In" and drops its tag. On failure, once z is 5
 * or less, it stops the gameplay managers and switches to its own camera. After that, a timer
 * plays the hit sound, animation and explosions, and loads "EndRaceResult" after 2 s.
 */
using UnityEngine;

public class MetalPlate : MonoBehaviour 
{
	private const string LIGHT_NAME = "RB_MetalPlateBeams";
	private const string COYOTE_IN_WALL_NAME = "RB_MetalPlateCoyote";

	public Camera mCamera;
	public GameObject[] mWrecks;
	private Transform mLights;
	private Transform mCoyoteInWall;

	private RoadblockMinigame mMinigameManager;

	private bool mIsOut;
	private bool mIsIn;
	private bool mIdle;
	private bool mHit;
	private bool mIdle2;
	private bool mExp01;
	private bool mExp02;

	private bool mReadyToMinigame;
	private bool mMinigameEnd;
	private bool mSuccess;

	bool mSoundPlayed;

	/// <summary>
	/// Scaled time spent in the ROADBLOCK_END game state; it drives the crash cues and the scene
	/// change.
	/// </summary>
	private float mTimerCamera;
	
	/// <summary>
	/// The minigame slows Time.timeScale, so disabling this object restores normal speed.
	/// </summary>
	void OnDisable()
	{
		Time.timeScale = 1.0f;
	}
	
	// Use this for initialization
	void Start () 
	{
		// Lights and the coyote-in-wall are found by exact child name. Both must exist, because
		// their renderers are switched off right below.
		for(int i = 0 ; i < this.gameObject.transform.GetChildCount() ; ++i)
		{
			if(this.gameObject.transform.GetChild(i).name.CompareTo(LIGHT_NAME) == 0)
			{
				mLights = this.gameObject.transform.GetChild(i);
			}
			if(this.gameObject.transform.GetChild(i).name.CompareTo(COYOTE_IN_WALL_NAME) == 0)
			{
				mCoyoteInWall = this.gameObject.transform.GetChild(i);
			}
		}
		
		mMinigameManager = null;

		mReadyToMinigame = false;
		mMinigameEnd = false;
		mSuccess = false;

		mTimerCamera = 0.0f;

		mIsOut = false;
		mIsIn = false;
		mIdle = false;
		mHit = false;
		mIdle2 = false;
		mExp01 = false;
		mExp02 = false;

		mLights.renderer.enabled = false;
		mCoyoteInWall.renderer.enabled = false;
		mCamera.enabled = false;
	}

	
	// Update is called once per frame
	void Update () 
	{
		// The minigame is a plain object, so it only advances while this Update calls it.
		if(mMinigameManager != null)
			mMinigameManager.Update();

		if(this.gameObject.transform.position.z <= 90.0f && mIsOut == false)
		{
			mIsOut = true;
			this.gameObject.animation.Play("Out");
		}
		if(mIsOut == true && this.gameObject.animation.IsPlaying("Out") == false && mIdle == false)
		{
			mIdle = true;
			mLights.renderer.enabled = true;
			this.gameObject.animation.Play("Idle");
			mReadyToMinigame = true;

			// Initialize the minigame
			float timeScaleSpeed = 0.175f;
			float ratio = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / 80.0f;
			timeScaleSpeed *= ratio;

			mMinigameManager = new RoadblockMinigame(this.gameObject, 3.0f, 0.1f, timeScaleSpeed);

			GameManager.GetInstance().GetCoyoteManager().PlayRoadblockRemote();
		}

		if(mMinigameEnd == true && mSuccess == true && mIsIn == false)
		{
			mIsIn = true;
			mLights.renderer.enabled = false;
			this.gameObject.animation.Play("In");
			// Removing the tag stops this plate from being handled as a roadblock again.
			this.gameObject.tag = "Untagged";
		}
		if(mMinigameEnd == true && mSuccess == false && mCamera.enabled == false)
		{
			if(this.gameObject.transform.position.z <= 5.0f)
			{
				GameManager.GetInstance().GetRoadrunnerManager().SetActive(false);
				GameManager.GetInstance().GetCoyoteManager().SetActive(false);
				GameManager.GetInstance().GetRoadManager().SetActive(false);
				GameManager.GetInstance().SetGameState(GameState.ROADBLOCK_END);
				mCamera.enabled = true;
				
				SoundFXManager.GetInstance().ManageRocketSound(0.0f, false);
				GameManager.GetInstance().SetFailMusic();

			}
		}
		
		// Counts in scaled time, so the cues below follow the game's time scale.
		if(GameManager.GetInstance().GetGameState() == GameState.ROADBLOCK_END)
		{
			mTimerCamera += Time.deltaTime;
		}
		
		if(mTimerCamera >= 0.2f && !mSoundPlayed)
		{
			SoundFXManager.GetInstance().PlaySound("HitMetalPlate");	
			mSoundPlayed = true;
		}
		
		// Hit cues are staggered: sound at 0.2 s, hit animation with the coyote shown at 0.3 s,
		// then two more explosions at 0.4 s and 0.5 s at higher offsets.
		if(mTimerCamera >= 0.3f && mHit == false)
		{
			mCoyoteInWall.renderer.enabled = true;
			this.gameObject.animation.Play("Hit");
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, this.gameObject, new Vector3(0.0f, 0.0f, -3.0f), true);
			mHit = true;
		}
		if(mTimerCamera >= 0.4f && mExp01 == false)
		{
			mExp01 = true;
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, this.gameObject, new Vector3(0.0f, 1.0f, -2.0f), true);
		}
		if(mTimerCamera >= 0.5f && mExp02 == false)
		{
			mExp02 = true;
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, this.gameObject, new Vector3(0.0f, 1.5f, -2.0f), true);
		}
		if(mHit == true && this.gameObject.animation.IsPlaying("Hit") == false && mIdle2 == false)
		{
			mIdle2 = true;
			this.gameObject.animation.Play("Idle02");
		}
		
		// The game state is reset to MAIN_GAME before the result scene loads.
		if(mTimerCamera > 2.0f)
		{
			GameManager.GetInstance().SetGameState(GameState.MAIN_GAME);
			Application.LoadLevel("EndRaceResult");	
		}
	}
	
	public bool IsMinigameReady()
	{
		return mReadyToMinigame;
	}
	
	public void MinigameEnd(bool aSuccess)
	{
		this.mMinigameEnd = true;
		this.mSuccess = aSuccess;
	}	
}
