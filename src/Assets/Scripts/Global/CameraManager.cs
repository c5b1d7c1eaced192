/*
 * Positions the main chase camera once per Update call. It rests 1.5 above and 4 behind the
 * followed object and eases sideways toward it. Road speed becomes a 0–1 ratio that moves the
 * camera forward, widens both cameras' field of view, sets motion blur and adds shake. Steering
 * rolls the camera and jumps give it a ballistic rise. SpeedBoost and SlowMoZoomIn add offsets
 * that VerifyBoost and ResetZoom wind back. Update writes the FPS camera and the MotionBlur
 * component without null checks, so SetFPSCamera must be called first and the main camera needs
 * that component.
 */
using UnityEngine;

public class CameraManager {
	private Camera mCamera;
	private Camera mFPSCamera;
	
	private GameObject mToFollow;
	private float mFollowSpeed;
	
	Vector3 mInitialPosition;
	float mMaxZDistance; 
	/// <summary>
	/// Smoothed speed ratio in 0..1 that drives every speed effect; it jumps up to a higher ratio
	/// at once but falls by only 0.01 per call.
	/// </summary>
	float mPercent;
	
	bool mFPSMode;
	
	float mSpeedEffectThreshold;
	float mFovMod;
	
	Vector3 mZoom;
	
	float mShakeTime;
	float mShakeStrength; 
	
	float mYFollowing;
	float mCamVelocity;
	
	bool mBoostActive;
	/// <summary>
	/// Z offset from a speed boost: it goes negative while the boost runs, pulling the camera back,
	/// and returns to 0 afterwards.
	/// </summary>
	float mBoostCamAdjust;
	float mBoostTime;
	float mBoostSpeed;
	float mBoostComeback;
	float mBoostFOVMod;
	float mBoostFOVSpeed;
	float mBoostFOVComeback;
	
	float mMaxAngleCamZ;
	float mCurrentAngleCamZ;
	
	bool mJumpingCam;
	
	//Camera place behind and above the rocket
	const float CAMERA_HEIGHT = 1.5f;
	const float CAMERA_DISTANCE = 4.0f;
	
	public CameraManager (Camera aCamera, GameObject aToFollow)
	{
		GameProperties lProperties = GameManager.GetInstance().GetGameProperties();
		
		mCamera = aCamera;
		mToFollow = aToFollow;
		mFollowSpeed = 0.1f;
		mMaxZDistance = 1.0f;
		mSpeedEffectThreshold = lProperties.mPercentSpeedEffectStart;
		mFovMod = lProperties.mFOVModification;
		mMaxAngleCamZ = 5.0f;
		
		SetInitialPosition();
	}
	
	public void SetInitialPosition ()
	{
		// For a target at (0, 0, 10) the camera rests at (0, 1.5, 6); later y and z are rebuilt
		// from this stored position, not from the target's current one.
		mInitialPosition = new Vector3(mToFollow.transform.position.x, mToFollow.transform.position.y + CAMERA_HEIGHT, mToFollow.transform.position.z - CAMERA_DISTANCE);
		mCamera.transform.position = mInitialPosition;
		mCamera.transform.eulerAngles = new Vector3(15f, 0, 0);
	}
	
	public void SetFPSCamera (Camera aCamera)
	{
		mFPSCamera = aCamera;
		mFPSCamera.transform.localEulerAngles = new Vector3(5, 0, 0);
		mFPSCamera.transform.position = new Vector3(mToFollow.transform.position.x, mToFollow.transform.position.y + 1.168f, mToFollow.transform.position.z - 0.03f);
	}
	
	public void SlowMoZoomIn(float aTime)
	{
		mZoom.z += 0.5f * aTime;
	}
	
	public void SpeedBoost(float aTime, float aSpeed, float aComebackSpeed, float aFOVSpeed, float aFOVComebackSpeed)
	{
		mBoostActive = true;
		mBoostCamAdjust = 0;
		mBoostTime = aTime;
		mBoostSpeed = aSpeed;
		mBoostComeback = aComebackSpeed;
		mBoostFOVMod = 0;
		mBoostFOVSpeed = aFOVSpeed;
		mBoostFOVComeback = aFOVComebackSpeed;
		
		GameManager.GetInstance().GetCoyoteManager().SetBoost(true);
		
		CameraShake(aTime, 1200);
	}
	
	
	/// <summary>
	/// While mBoostTime is positive, the FOV bonus grows and the camera falls back at mBoostSpeed.
	/// Afterwards mBoostSpeed itself drops by mBoostComeback per second until it turns negative,
	/// and from then on mBoostCamAdjust climbs back to 0. With speed 2 and comeback 4 that turn
	/// comes 0.5 s after the boost ends.
	/// </summary>
	public void VerifyBoost (float aDeltaTime)
	{
		mBoostTime -= aDeltaTime;
		
		if (mBoostTime <= 0)
		{
			if (mBoostCamAdjust < 0 || mBoostFOVMod > 0)
			{
				mBoostSpeed -= mBoostComeback * aDeltaTime;
				mBoostCamAdjust -= mBoostSpeed * aDeltaTime;
			
				mBoostFOVMod -= mBoostFOVComeback * aDeltaTime; 
				
				if (mBoostFOVMod <= 0)
				{
					mBoostFOVMod = 0;
				}
				
				if (mBoostCamAdjust >= 0)
				{
					mBoostCamAdjust = 0;
				}
				
				if (mBoostCamAdjust >= 0 && mBoostFOVMod <= 0)
				{
					GameManager.GetInstance().GetCoyoteManager().SetBoost(false);
					mBoostActive = false;
				}
			}
			
		}
		else
		{
			mBoostFOVMod += mBoostFOVSpeed * aDeltaTime;
			mBoostCamAdjust -= mBoostSpeed * aDeltaTime;
		}
	}
	
	public void ResetZoom()
	{
		mZoom.x = 0;
		mZoom.y = 0;
		mZoom.z = 0;
	}
	
	public void FPSMode()
	{
		mFPSCamera.transform.position = new Vector3(mToFollow.transform.position.x, mToFollow.transform.position.y + 1.168f, mToFollow.transform.position.z - 0.03f);
	}
	
	public void Update(float aDeltaTime)
	{
		UpdateMainGameCamera(aDeltaTime);
	}
	
	public void CameraShake(float aTime, float aStrength)
	{
		mShakeTime = aTime;
		mShakeStrength = aStrength;
	}
	
	private void UpdateMainGameCamera(float aDeltaTime) 
    {
        float lMoveCameraXDistance = (mToFollow.transform.position.x - mCamera.transform.position.x) * mFollowSpeed;
		// Current road speed over the upgraded top speed: 45 against a maximum of 60 gives 0.75,
		// and anything above the maximum is clamped to 1 below.
		float lPercent = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / (GameManager.GetInstance().GetGameProperties().mBaseMaxSpeed 
			+ StatsManager.GetMaxSpeedUpgrade((int)CharacterDatabase.Upgrades.MAX_SPEED));
		
		if (mFPSMode)
		{
			FPSMode();
		}
		
		if (lPercent > 1)
		{
			lPercent = 1;
		}
		
		if (mPercent < lPercent)
		{
			mPercent = lPercent;
		}
		
		// The fall is per call, not per second: dropping from 1 to 0.5 takes 50 calls.
		if (mPercent > lPercent)
		{
			mPercent -= 0.01f;
		}
		
		float lShake = 0;
		int xShake = 0;
		int zShake = 0;
		
		//SPEED BOOST
		if (mBoostActive)
		{
			VerifyBoost(aDeltaTime);
		}
		
		MotionBlur lMotionBlur = mCamera.GetComponent<MotionBlur>();
		
		if(StatsManager.GetQualitySetting()==StatsManager.QualityMode.LOW)
			lMotionBlur.enabled = false;
		
		if (mPercent > mSpeedEffectThreshold)
		{
			
			if (mShakeTime > 0)
			{
				mShakeTime -= aDeltaTime;
			}
			else
			{
				mShakeStrength -= 1500 * aDeltaTime;
				if (mShakeStrength <= 0)
				{
					mShakeStrength = 0;
				}
			}
			
			
			// Higher strength shrinks the divisor: at road speed 30, strength 1200 gives 30 / 300
			// = 0.1 and strength 0 gives 0.02. Each axis then gets a random sign.
			lShake = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / (1500 - mShakeStrength);
			xShake = 1;
			zShake = 1;
			if (Random.value >= 0.5f)
			{
				xShake = -1;
			}
			
			if (Random.value >= 0.5f)
			{
				zShake = -1;
			}
			
            // The bonus grows with the square of (ratio − 0.25): with mFovMod 40 and no boost, a
            // ratio of 0.75 gives 60 + 40 × 0.25 = 70 degrees.
            mCamera.fieldOfView = 60f + (mFovMod + mBoostFOVMod) * (mPercent - 0.25f) * (mPercent - 0.25f);
			mFPSCamera.fieldOfView = 60f + (mFovMod + mBoostFOVMod) * (mPercent - 0.25f) * (mPercent - 0.25f);
			
			if(StatsManager.GetQualitySetting()>=StatsManager.QualityMode.LOW)
			{
				lMotionBlur.blurAmount = mPercent / 1.3f;
			}
        }
		else
		{
			mCamera.fieldOfView = 60f;
			mFPSCamera.fieldOfView = 60f;
			
			if(StatsManager.GetQualitySetting()>=StatsManager.QualityMode.LOW)
			{
				lMotionBlur.blurAmount = 0;
			}
		}
		
		int lHorizontal = Mathf.RoundToInt(Input.GetAxis("Horizontal"));
		
		if (lHorizontal > 0 && StatsManager.GetFuel() > 0 && !GameManager.GetInstance().GetCoyoteManager().IsOnLimit())
		{
			// Steering against the current lean rolls at twice the rate, 14 instead of 7 degrees
			// per second at full speed. At zero speed the camera does not roll, because the rate
			// is multiplied by lPercent.
			if (mCurrentAngleCamZ < 0)
			{
				mCurrentAngleCamZ += 14 * aDeltaTime * lPercent;
			}
			else
			{
				mCurrentAngleCamZ += 7 * aDeltaTime * lPercent;
			}
			
			if (mCurrentAngleCamZ > mMaxAngleCamZ)
			{
				mCurrentAngleCamZ = mMaxAngleCamZ;
			}
		}
		else if (lHorizontal < 0 && StatsManager.GetFuel() > 0 && !GameManager.GetInstance().GetCoyoteManager().IsOnLimit())
		{
			if (mCurrentAngleCamZ > 0)
			{
				mCurrentAngleCamZ -= 14 * aDeltaTime * lPercent;
			}
			else
			{
				mCurrentAngleCamZ -= 7 * aDeltaTime * lPercent;
			}
			
			if (mCurrentAngleCamZ < -mMaxAngleCamZ)
			{
				mCurrentAngleCamZ = -mMaxAngleCamZ;
			}
		}
		else 
		{
			if (mCurrentAngleCamZ > 0)
			{
				mCurrentAngleCamZ -= 5 * aDeltaTime;
				if (mCurrentAngleCamZ < 0)
				{
					mCurrentAngleCamZ = 0;
				}
			}
			else if (mCurrentAngleCamZ < 0)
			{
				mCurrentAngleCamZ += 5 * aDeltaTime;
				if (mCurrentAngleCamZ > 0)
				{
					mCurrentAngleCamZ = 0;
				}
			}
		}
		
		if (GameManager.GetInstance().GetCoyoteManager().IsJumping())
		{
			if (!mJumpingCam)
			{
				mJumpingCam = true;
				// Velocity is reset only on the first frame of a jump and then loses 8 per second,
				// so the rise peaks after about 1.4 s; after landing the same integration brings
				// it back down to the 0.5 floor.
				mCamVelocity = 11;
			}
			
			mYFollowing += mCamVelocity * Time.deltaTime;
			mCamVelocity -= 8 * Time.deltaTime;
			
			if (mYFollowing < 0.5f)
			{
				mYFollowing = 0.5f;
			}
		}
		else
		{
			mJumpingCam = false;
			mYFollowing += mCamVelocity * Time.deltaTime;
			mCamVelocity -= 8 * Time.deltaTime;
			
			if (mYFollowing < 0.5f)
			{
				mYFollowing = 0.5f;
			}
			
		}
		
        // Roll is applied with the opposite sign to mCurrentAngleCamZ. X moves 10% of the gap to
        // the target each call; the sign named zShake jitters x and xShake jitters y. Higher speed
        // lowers the camera by up to 0.2 and moves it forward by up to mMaxZDistance.
        mCamera.transform.eulerAngles = new Vector3(15f, 0, -mCurrentAngleCamZ);
        mCamera.transform.position= new Vector3(mZoom.x + mCamera.transform.position.x + lMoveCameraXDistance + Random.value * zShake * lShake,
												mZoom.y + mInitialPosition.y + Random.value * xShake * lShake - mPercent * 0.2f + mYFollowing,
                                                mZoom.z + mInitialPosition.z + (mPercent * mMaxZDistance)+ mBoostCamAdjust);
		
    }
	
}
