/*
 * Runs one roadblock boulder encounter. Once the object passes z 95 it plays a fall animation,
 * then starts a RoadblockMinigame that Update ticks every frame until MinigameEnd reports the
 * outcome. On success a missile launched from the rocket hits the boulder, the boulder is hidden
 * behind effects, and the missile's trail fades out. On failure the road stops, a separate camera
 * turns on, and the rocket is driven into the boulder and blown up; four seconds later the
 * EndRaceResult scene loads. One-shot boolean flags make each stage fire once and unlock the next.
 */
using UnityEngine;

public class Boulder : MonoBehaviour {

    /// <summary>
    /// Created only once the fall animation reaches 0.8 s; until then Update has nothing to tick.
    /// </summary>
    private RoadblockMinigame mMinigameManager;
	
	public GameObject	mMissilePrefab;
	private GameObject	mMissile;
	/// <summary>
	/// Set once at launch as the full offset from missile to target, so moving by it times
	/// deltaTime covers that offset in about one second.
	/// </summary>
	Vector3				mMissileVelocity;
	
	Color[]				mPlasmaColor;
	
	private GameObject mBoulder;
	
	/// <summary>
	/// Stage flags are only ever set, never cleared, so each stage runs at most once per instance.
	/// </summary>
	private bool mReadyToMinigame = false;
	private bool mMinigameEnd = false;
	private bool mSuccess;
	private bool mSmokeOn;
	private bool mRockExploded;
	private bool mMissileLaunch;
	private bool mFalled;
	private bool mExploded;
	
	private GameObject mRocket;
	private GameObject mCoyote;
	/// <summary>
	/// Seconds since the rocket exploded; smoke starts at 1.5, the coyote is hidden after 1.7 and
	/// the scene loads after 4.
	/// </summary>
	private float mTimeDeath;
	public Camera mCamera;
	
	private Transform mShadow;

	private const string SHADOW_NAME = "RB_BoulderShadow";
	private const string BOULDER_NAME = "RB_Boulder";
	
	void Start()
	{
		for(int i = 0 ; i < this.gameObject.transform.GetChildCount() ; ++i)
		{
			Transform lChild = this.gameObject.transform.GetChild(i);
			// Transform.Find checks direct children by name, so mShadow is the child that holds
			// the shadow, not the shadow itself; if several children match, the last one wins.
			if(lChild.Find(SHADOW_NAME) != null)
			{
				mShadow = lChild;
			}
			if(lChild.name.CompareTo(BOULDER_NAME) == 0)
			{
				mBoulder = lChild.gameObject;
			}
		}
		
		mRocket = GameManager.GetInstance().GetCoyoteManager().GetRocketObject();
		mCoyote = GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject();
		
		//Own copy of the missile trail's colours, faded out after the blast
		mPlasmaColor = (Color[])mMissilePrefab.transform.GetChild(0).GetComponent<ParticleAnimator>().colorAnimation.Clone();
		
		// Stays off until the failure branch turns it on; its enabled state is also what stops
		// that branch from running twice.
		mCamera.enabled = false;
	}
	
	void OnDisable()
	{
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// Update reads these flags from its next run: aSuccess true picks the missile branch, false
	/// the crash branch.
	/// </summary>
	public void MinigameEnd(bool aSuccess)
	{
		mMinigameEnd = true;
		mSuccess = aSuccess;
	}

	// Update is called once per frame
	void Update () {
        
        if( mMinigameManager != null )
        {
            mMinigameManager.Update( );
        }
		
		if (this.gameObject.transform.position.z < 95 && !mFalled)
		{
			mFalled = true;
			this.gameObject.animation.Play("Boulder_Fall");
			
			
		}
		
		if (!mReadyToMinigame && mFalled)
		{
			if (this.gameObject.animation["Boulder_Fall"].time >= 0.8f)
			{
				mReadyToMinigame = true;
				float SpeedRockMotion = 0.175f;
				
				// Scales linearly with road speed over 80: at speed 160 the factor is 2 and the
				// motion speed is 0.35; at 40 it is 0.0875.
				float currentSpeedCoef = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / 80f;
				SpeedRockMotion *= currentSpeedCoef;
           		
				mMinigameManager = new RoadblockMinigame( gameObject, 3.0f, 0.1f, SpeedRockMotion );
			}
		}
		
		if (mMinigameEnd && mSuccess && !mMissileLaunch)
		{
			mMissileLaunch = true;
			SoundFXManager.GetInstance().PlaySound("ActivateROCKET");
			this.gameObject.tag = "Untagged";
			mMissile = (GameObject)Instantiate(mMissilePrefab, mRocket.transform.position + new Vector3(0f,-0.5f,1f), new Quaternion());
			mMissileVelocity = (this.gameObject.transform.position + new Vector3(10f,3,0f)) - mMissile.transform.position;
		}
		
		if (mMinigameEnd && mSuccess && !mRockExploded)
		{
			mMissile.transform.position += mMissileVelocity * Time.deltaTime;

			// Only the z gap is tested, so the blast also fires if the missile has already passed
			// the boulder.
			if ( (this.gameObject.transform.position.z - mMissile.transform.position.z) < 0.3f )
			{
				mRockExploded = true;
				SoundFXManager.GetInstance().PlaySound("RockExplode");
				mShadow.transform.Find(SHADOW_NAME).gameObject.renderer.enabled = false;
				GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, this.gameObject, new Vector3(10, 1, 0), true);
				GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(18, this.gameObject, new Vector3(10, -1, 0), true);
				mBoulder.renderer.enabled = false;
				
			}

		}
		
		if (mRockExploded && mMissile != null)
		{
			
			mMissile.renderer.enabled = false;
			// Alpha drops by about one per second, so a colour that starts at alpha 1 is gone
			// after roughly a second.
			mPlasmaColor[0].a -= Time.deltaTime;
			mPlasmaColor[1].a -= Time.deltaTime;
			mPlasmaColor[2].a -= Time.deltaTime;
			mPlasmaColor[3].a -= Time.deltaTime;
			mPlasmaColor[4].a -= Time.deltaTime;

			if (mMissile.transform.GetChildCount() > 0)
			{
				GameObject newParticlesystem = mMissile.transform.GetChild(0).gameObject;
				ParticleAnimator pa = newParticlesystem.GetComponent<ParticleAnimator>();
				ParticleEmitter pe = newParticlesystem.GetComponent<ParticleEmitter>();
				pe.minEmission = 1f;
				pe.maxEmission = 1f;
				pa.colorAnimation = mPlasmaColor;
				
				// Only the first colour's alpha decides when to destroy the missile; setting the
				// field to null ends this block on later frames.
				if (mPlasmaColor[0].a <= 0)
				{
					Destroy(mMissile);
					mMissile = null;
				}
			}
			
		}
		
		
		if (mMinigameEnd && !mSuccess)
		{
			if (this.gameObject.transform.position.z <= 15.0f && !mCamera.enabled)
			{
				GameManager.GetInstance().GetRoadrunnerManager().SetActive(false);
				GameManager.GetInstance().GetRoadManager().SetActive(false);
				GameManager.GetInstance().GetRoadManager().DestroyAllObstacles();
				GameManager.GetInstance().SetGameState(GameState.ROADBLOCK_END);
				GameManager.GetInstance().GetCoyoteManager().SetControl(false);
				
				mRocket.transform.eulerAngles = new Vector3(0f,0f,0f);
				mCamera.enabled = true;
				
				SoundFXManager.GetInstance().PlaySound("HitBoulder");
				
				SoundFXManager.GetInstance().ManageRocketSound(0,false);
			}
		}
		
		// While the boulder is more than 4 ahead in z, the rocket sits at the boulder's x plus 10
		// at ground height and moves forward 40 units per second; once inside that gap, the else
		// branch blows it up a single time.
		if (this.gameObject.transform.position.z - mRocket.transform.position.z > 4f && mMinigameEnd && !mSuccess && mCamera.enabled)
		{
			mRocket.transform.position = new Vector3(this.gameObject.transform.position.x + 10f, 0,
				mRocket.transform.position.z + 40f * Time.deltaTime);
		}
		else if(!mExploded && mMinigameEnd && !mSuccess && mCamera.enabled)
		{
			mExploded = true;
			mCoyote.transform.parent = null;
			GameManager.GetInstance().SetRenderers(mRocket, false);
			GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, mRocket, new Vector3(0, 0.5f, 0.5f), false);
			mRocket.audio.Stop();
			GameManager.GetInstance().GetCoyoteManager().PlayBoulderHit();
		}
		
		if (mExploded)
		{
			mTimeDeath += Time.deltaTime;
			if (mTimeDeath > 1.5f && !mSmokeOn)
			{
				mSmokeOn = true;
				GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(4, mCoyote, new Vector3(0,1,49), false);
			}
			
			if (mTimeDeath > 1.7f)
			{
				GameManager.GetInstance().SetRenderers(mCoyote, false);
			}
			
			if (mTimeDeath > 4f)
			{
				GameManager.GetInstance().SetGameState(GameState.MAIN_GAME);
				Application.LoadLevel("EndRaceResult");
			}
		}
		
	}
	
	

    
	void LateUpdate()
	{
		// LateUpdate runs after the animation is applied, so these values override the animated
		// pose and keep the shadow flat at y 0.05.
		if(this.gameObject.animation.IsPlaying("Boulder_Fall"))
		{
			mShadow.localPosition = new Vector3(0,0,-5);
			mShadow.position = new Vector3(mShadow.position.x,0.05f,mShadow.position.z);
			mShadow.eulerAngles = new Vector3(0,0,0);
		}
	}
}
