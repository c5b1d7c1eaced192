/*
 * Holds gameplay tuning values as public fields on a scene component; GameManager gets it from its
 * designer-tool object and exposes it through GetGameProperties. It contains only data and no
 * logic.
 */
using UnityEngine;

public class GameProperties : MonoBehaviour {
	
	public bool mEnableInGameChanges = true;
	public bool mEnableFuelCheat = true;
	
	
	/// <summary>
	/// The arrays have no initializer, so their contents come only from what is set in the
	/// inspector.
	/// </summary>
	public int[]   mRoadCanvas;
	
	public int[] mFuelConsumptionPerSecond;
	public int[] mFuelConsumptionUpgradeCost;
	public int[] mFuelConsumptionOfSpringDevice;
	public int[] mSpringDeviceUpgradeCost;
	public int[] mFuelConsumptionOfRemoteDevice;
	public int[] mRemoteDeviceUpgradeCost;
	public int[] mFuelConsumptionOfScissorsDevice;
	public int[] mScissorsDeviceUpgradeCost;
	public int[] mFuelConsumptionOfRocketDevice;
	public int[] mRocketDeviceUpgradeCost;
	public int[] mObstacleHitFuelConsumption;
	public int[] mRoadblockHitFuelConsumption;
	public int[] mArmorUpgradeCost;
	public float[] mTimeToReachMaxSpeed;
	public float[] mMaxSpeedUpgrade;
	public int[] mAccelerationUpgradeCost;
	public int[] mClothingsUpgradeCost;

	
	/// <summary>
	/// These initializers are used only when a value hasn't been set on the component; Unity loads
	/// serialized inspector values over them.
	/// </summary>
	public float  mFuelAtStart = 1000;
	public int    mMoneyAtStart = 1000;
	public float  mRoadLength    = 100.0f;
	public float  mNoObstacleAtStartLength = 100.0f;
	public float  mRoadblockIsNearDistance = 40.0f;
	/// <summary>
	/// The default distances increase from one section to the next: 3000, 6000, 10000.
	/// </summary>
	public int	  mDistanceFirstSectionEnd = 3000;
	public int	  mDistanceSecondSectionEnd = 6000;
	public int	  mDistanceThirdSectionEnd = 10000;
	public float  mBaseMaxSpeed = 20.0f;
	public float  mPercentSpeedEffectStart = 0.25f;
	public float  mSandMaxSpeed = 5.0f;
	public float  mFOVModification = 50;
	
	public float  mBaseMaxTurnSpeed = 5.0f;
	public float  mBaseTurnAcceleration = 0.2f;
	public float  mBaseTurnFriction = 0.95f;
	
	public float  mRoadHalfWidth = 4;  
	public float  mThreeLaneHalfWidth = 2.5f;  
	public float  mSandLaneWidth = 1;
	public int    mNbWagons = 60; 
	public float 	mTrainHalfWidth = 200.0f;
	public float  mTrainSpeed = 30.0f;
	
	public float mRoadrunnerMinimumDistance = 2.0f;
	public float mRoadrunnerMaximumDistance = 100.0f;
	public float mRoadrunnerSpeed = 40.0f;
	public float mRoadrunnerDissapearDistance = 75.0f;

	
	public bool mFollowRoadCanvas = true;
	public float mTimeBonusInterval = 0.1f;
	public int 	 mTimeBonusPoints = 1 ;
	public float mTimeMultiplierInterval = 10.0f; 
	
	public int mCreditsPoints = 1000;
	public int mPowerUpPoints = 100;	
	public int mGrabAttemptPoints = 10000;
	public float mFuelBarrelReplenishPercent = 0.15f;
	public int mObstacleDodgedPoints = 100;
	public int mRoadblockPassedPoints = 2500;
	}
