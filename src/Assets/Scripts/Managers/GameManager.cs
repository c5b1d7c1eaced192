/*
 * Runs one chase scene as a singleton MonoBehaviour. Start tunes the power-up particle emission to
 * the quality setting, builds the road, road-section, roadrunner, coyote and camera managers, and
 * picks the first state. Update then drives a state machine from SETUP_INTRODUCTION through
 * INTRODUCTION and SETUP_MAIN_GAME to MAIN_GAME, where the managers are ticked each frame with the
 * same delta time. Other scripts reach the managers through GetInstance, which returns null before
 * Start runs and after ResetInstance. The music methods play on the main camera's AudioSource and
 * do nothing when the music setting is off.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	static GameManager mInstance = null;
	
	CameraManager 		 mCameraManager;
	CoyoteManager 		 mCoyoteManager;
	RoadManager   		 mRoadManager;
	RoadrunnerManager 	 mRoadrunnerManager;
	GameProperties		 mGameProperties;
	RoadSectionManager   mRoadSectionManager;
	FXManager			 mFXManager;
	IntroductionSequence mIntroductionSequence;
	
	public GUIStyle   	 mStyleDebug;
	public GameObject    mCoyotePrefab;
	public GameObject    mRoadrunnerPrefab;
	public GameObject[]  mPowerUpPrefabs;
	public int[]		 mPowerUpLuck;
	public GameObject[]  mRoadSectionPrefabs;
	public GameObject[]  mObstaclesPrefabs;
	public GameObject[]  mEnvironmentObjectPrefabs;
	public GameObject[]  mRoadblockPrefabs;
	public GameObject[]  mTrainWagonPrefabs;
	public GameObject    mGameDesignerTool;
	public AudioClip 	 mMusicFail;
	public AudioClip 	 mMusicMain;
	public AudioClip 	 mMusicSuccess;
	public AudioClip 	 mMusicIntro;
	public Camera		 mCamera;
	public Camera		 mFPSCamera;
	public Camera		 mCameraIntroduction;
	public GameObject 	 mFXManagerObject;
	public GameObject	 mSpeedEffectObj;
	public GameObject	 mCoyoteLauncherPrefab;
	public GameObject	 mWreckPrefab;
	public GameObject 	 mPlanePhysicPrefab;
	public GameObject 	 mLauncherSpritePrefab;
	public Texture       mSmokedCoyote;
	public GameObject    mExplosionMark;
	
	int   FPSCount     =0;
	int   lastFPSCount =0;
	float fpsTime;
	private float introSwitchingTime;
	
	GameState mGameState;
	
	void Start()
	{
		Debug.Log ("CHASE :: Chase GameManager Launched");

		// For each power-up prefab, "FX_PowerUp" is looked up only among the prefab root's direct
		// children; if that child or its ParticleEmitter is missing, the prefab is left as it is.
		// Emission ranges are LOW 20 to 30, MEDIUM 30 to 45, and HIGH or any other value 40 to 60.
		// This runs before RoadManager is given the same prefab array.
		for(int i = 0;i<mPowerUpPrefabs.Length;i++)
		{
			Transform lPowerUpFx = mPowerUpPrefabs[i].transform.Find("FX_PowerUp");
			GameObject lPowerUpFxObj = null;
			if(lPowerUpFx != null)
			{
				lPowerUpFxObj = lPowerUpFx.gameObject;
			}
			
			ParticleEmitter lPowerUpFxParticle = null;
			if(lPowerUpFxObj != null)
			{
				lPowerUpFxParticle = lPowerUpFxObj.GetComponent<ParticleEmitter>();
			}
			
			if(lPowerUpFxParticle != null)
			{
				switch(StatsManager.GetQualitySetting())
				{
				case StatsManager.QualityMode.LOW:
					lPowerUpFxParticle.minEmission = 20;
					lPowerUpFxParticle.maxEmission = 30;
					break;
				case StatsManager.QualityMode.MEDIUM:
					lPowerUpFxParticle.minEmission = 30;
					lPowerUpFxParticle.maxEmission = 45;
					break;
				case StatsManager.QualityMode.HIGH:
					lPowerUpFxParticle.minEmission = 40;
					lPowerUpFxParticle.maxEmission = 60;
					break;
				default:
					lPowerUpFxParticle.minEmission = 40;
					lPowerUpFxParticle.maxEmission = 60;
					break;
				}
			}
			
		}
		
		
		// The singleton is assigned here in Start, so GetInstance returns null to any caller that
		// runs before this point.
		mInstance = this;
		mGameProperties = mGameDesignerTool.GetComponent<GameProperties>();
		mFXManager      = mFXManagerObject.GetComponent<FXManager>();

		StatsManager.Initialize();
	
		mRoadrunnerManager = new RoadrunnerManager(mRoadrunnerPrefab);
		mRoadManager		 = new RoadManager(mRoadSectionPrefabs, mObstaclesPrefabs, mEnvironmentObjectPrefabs, mRoadblockPrefabs, mPowerUpPrefabs);
		mRoadSectionManager  = new RoadSectionManager();
		mRoadSectionManager.CreateSection();
		mCoyoteManager       = new CoyoteManager(mCoyotePrefab);
		// CameraManager takes the coyote's rocket object, so CoyoteManager has to be built first.
		mCameraManager       = new CameraManager(mCamera, mCoyoteManager.GetRocketObject());
		mCameraManager.SetFPSCamera(mFPSCamera);
		mRoadManager.GenerateRoad(false);
		PowerUpManager.GetInstance().Init();
		
		fpsTime = 1.0f;
		FPSCount = 0;
		lastFPSCount = 0;
		
		// In winter mode the introduction is skipped and the game goes straight to MAIN_GAME, so
		// the SETUP_MAIN_GAME steps (placing the rocket, enabling the speed effect, giving
		// control) are not run on this path.
		if(StatsManager.IsWinterMode())
		{

			mGameState = GameState.MAIN_GAME;
			SetMainMusic();
		}
		else
		{
			mGameState = GameState.SETUP_INTRODUCTION;
		}
 
		mCamera.enabled = true;
		mCameraIntroduction.enabled = false;

		if(StatsManager.mHighscoreEnabled)
		{
			StatsManager.RequestUserName();
		}
		
		// The rest of Start has already run by the time the upgrade scene is requested; the flag
		// is cleared so the next Start does not redirect again.
		if(StatsManager.mNeedToGoToUpgrade)
		{
			Application.LoadLevel("UpgradeMenu");
			StatsManager.mNeedToGoToUpgrade = false;
		}
	}
	
	/// <summary>
	/// Depth-first search: Transform.Find checks the direct children of parent, then each child
	/// subtree is searched in order and the first match is returned. parent itself is never
	/// compared. Example: for A &gt; B &gt; C with C named "X", Find on A fails, the recursion into
	/// B finds C.
	/// </summary>
	public GameObject FindThisGameobject(GameObject parent,string name)
	{
		
		Transform lTransform = parent.transform.Find(name);
		if(lTransform != null)
		{
			return lTransform.gameObject;
		}
		else
		{
			for(int i = 0; i< parent.transform.GetChildCount();i++)
			{
				GameObject lTObject = FindThisGameobject(parent.transform.GetChild(i).gameObject,name);
				if(lTObject != null)
				{
					return lTObject;
				}
			}
		}
		return null;
	}


	void Update()
	{
		float lDeltaTime = Time.deltaTime;
		switch(mGameState)
		{
			case GameState.SHOW_INSTRUCTIONS:
			{
				// This state waits until StatsManager reports that the instructions were shown.
				if(StatsManager.IsInstructionShown())
				{
					mGameState = GameState.SETUP_INTRODUCTION;
				}
				break;
			}
			case GameState.SETUP_INTRODUCTION:
			{
				// This is a one-frame setup step: it prepares the road and camera, starts the
				// intro music, and INTRODUCTION runs from the next frame.
				mRoadManager.SwitchToIntroductionUnspawnDistance();
				mGameState = GameState.INTRODUCTION;
				mCameraManager.SetInitialPosition();
				SetIntroMusic();
				break;
			}
			case GameState.INTRODUCTION:
			{
				ProcessIntroduction(lDeltaTime);
				break;
			}
			case GameState.SETUP_MAIN_GAME:
			{
				// Runs once after the introduction ends. It puts the rocket at (0, 0.5, 0),
				// switches back to the main camera, enables the speed particle renderer and hands
				// control to the player.
				mRoadManager.SwitchToMainGameUnspawnDistance();
				Transform lRockoTrasform = mCoyoteManager.GetRocketObject().transform;
				Vector3 lPos = new Vector3(0.0f,0.5f,0.0f); 
				lRockoTrasform.position  = lPos;
				mCameraManager.SetInitialPosition();
				mCamera.enabled = true;
				mCameraIntroduction.enabled = false;
				mCoyoteManager.PlayCoyoteIdle();
				mGameState = GameState.MAIN_GAME;
				ParticleRenderer lParticle = mSpeedEffectObj.GetComponent<ParticleRenderer>();
				lParticle.enabled = true;
				SetMainMusic();
				GetInstance().GetCoyoteManager().SetControl(true);

				break;
			}
			// MAIN_GAME and any state not listed above both tick the game. The road is updated
			// before StatsManager so that StatsManager receives the speed from this frame.
			case GameState.MAIN_GAME:
			default:
			{
				mRoadManager.Update(lDeltaTime); 
				mCoyoteManager.Update(lDeltaTime);
				mCameraManager.Update(lDeltaTime);
				mRoadrunnerManager.Update(lDeltaTime);
				StatsManager.Update(lDeltaTime, mRoadManager.GetCurrentSpeed());
				PowerUpManager.GetInstance().Update(lDeltaTime);
				break;
			}
		}
	}
	
	/// <summary>
	/// Children are handled first, then the object itself; objects without a renderer are skipped.
	/// </summary>
	public void SetRenderers(GameObject aObj, bool aVisible)
	{
		for(int i = 0;i< aObj.transform.childCount;i++)
		{
			SetRenderers(aObj.transform.GetChild(i).gameObject, aVisible);
		}
		if(aObj.renderer != null)
		{
			aObj.renderer.enabled = aVisible;
		}
	}
	
	public void SetGameState(GameState aGameState)
	{
		mGameState = aGameState;
	}
	public GameState GetGameState()
	{
		return mGameState;
	}
	public GameObject[] GetWagonPrefabs() 
	{
		return mTrainWagonPrefabs;
	}
	
	public RoadSectionManager GetRoadSectionManager()
	{
		return mRoadSectionManager;
	}
	
	public GameProperties GetGameProperties()
	{
		return mGameProperties;
	}
	
	public RoadManager GetRoadManager()
	{
			return mRoadManager;
	}
	
	public CoyoteManager GetCoyoteManager()
	{
		return mCoyoteManager;
	}
	public RoadrunnerManager GetRoadrunnerManager()
	{
		return mRoadrunnerManager;
	}
	public CameraManager GetCameraManager()
	{
		return mCameraManager;
	}
	
	public FXManager GetFXManager()
	{
		return mFXManager;
	}
	
	public static void ResetInstance()
	{
		mInstance = null;
	}
	public static GameManager GetInstance()
	{
		return mInstance;
	}
	
	// private methods
	void ProcessIntroduction(float aDeltaTime)
	{
		// The sequence is created lazily on the first INTRODUCTION frame, because its cameras and
		// actors must already exist.
		if(mIntroductionSequence == null)
		{
			mIntroductionSequence = new IntroductionSequence(mCameraIntroduction,
															 mCamera,
															 mCoyoteManager.GetRocketObject(),
															 mRoadrunnerManager.GetRoadrunnerObject(),mCoyoteLauncherPrefab,mLauncherSpritePrefab);
		}
		mIntroductionSequence.Update(aDeltaTime);
		
		// While the sequence asks for it, the same systems as MAIN_GAME are ticked, except
		// CameraManager.
		if(mIntroductionSequence.IsEngineMustWork())
		{
			mRoadManager.Update(aDeltaTime); 
			mCoyoteManager.Update(aDeltaTime);
			mRoadrunnerManager.Update(aDeltaTime);
			StatsManager.Update(aDeltaTime, mRoadManager.GetCurrentSpeed());
			PowerUpManager.GetInstance().Update(aDeltaTime);
		}
		
		if(mIntroductionSequence.GetState() == IntroductionSequence.State.END)
		{
			// The sequence is dropped at END, so a later introduction builds a new one.
			mIntroductionSequence = null;
			mGameState = GameState.SETUP_MAIN_GAME;
		}
	}
	
	public void LoadLevel(string aLevelName)
	{
		
		CameraUtilsHolder.GetInstance().FadeOutLoadLevel(aLevelName);
	}
	//Sound and music part
	
	public void SetFailMusic()
	{
		// Stop also cuts off any clip started with PlayOneShot before the new clip plays.
		if(StatsManager.GetMusicSetting())
		{
			mCamera.audio.Stop();
			mCamera.audio.PlayOneShot(mMusicFail);
		}
	}
	
	public void SetIntroMusic()
	{
		if(StatsManager.GetMusicSetting())
		{
			mCamera.audio.Stop();
			mCamera.audio.PlayOneShot(mMusicIntro);
		}
	}
	
	public void SetSuccessMusic()
	{
		if(StatsManager.GetMusicSetting())
		{
			mCamera.audio.Stop();
			mCamera.audio.PlayOneShot(mMusicSuccess);
		}
	}
	
	public void SetMainMusic()
	{
		if(StatsManager.GetMusicSetting())
		{
			mCamera.audio.Stop();
			// Unlike the other three methods, this one restarts whatever clip is assigned to the
			// camera's AudioSource instead of playing a field clip once.
			mCamera.audio.Play();
		}
	}
}
