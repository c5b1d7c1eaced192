/*
 * Builds and scrolls an endless road toward the camera: the player stays still while road
 * sections, obstacles, power-ups, scenery and roadblocks move along -z at the current speed.
 * Update drives MainGameLoop each frame. MainGameLoop sets the speed from fuel, sand and
 * invincibility state, then calls GenerateRoad to append sections until the road reaches
 * mWantedLength, then TranslateAndRemoval to move and cull everything. mRoadLength is the far end
 * of the spawned road relative to the player. It grows as sections are added and shrinks by speed
 * times delta time, so it stays in step with the moved objects. Other managers read and change the
 * speed, the roadblock state and the spawned objects through the public methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadManager
{
	////////////////////
	// VARIABLES
	private bool mActive;

	// Prefabs
	private GameObject[] mRoadSectionPrefabs;
	private GameObject[] mObstaclesPrefabs;
	private GameObject[] mEnvObjPrefabs;
	private GameObject[] mRoadblockPrefabs;
	private GameObject[] mPowerUpPrefabs;

	// Current informations
	private float mWantedLength;
	/// <summary>
	/// Z of the far end of the spawned road, measured from the player. The GenerateRoad loop keeps
	/// pushing it up to mWantedLength, and MainGameLoop pulls it back each frame by the same
	/// distance the objects move.
	/// </summary>
	private float mRoadLength;
	/// <summary>
	/// Distance in front of the player past which spawned objects are lowered in y and past which
	/// GenerateRoad still draws from RoadSectionManager when called without obstacles.
	/// </summary>
	private float mNoObstacleAtStartLength;
	private float mMaxSpeed;
	private float mAcceleration;
	private float mDecceleration;
	private float mSandDecceleration;
	private float mCurrentSpeed;
	private float mSpeedEffectThreshold;
	private bool mSpawnRoadblock;
	private bool mRoadblockIsNear;
	private bool mLastRBWasTrain;
	private bool mIsTunnel;
	private bool mIsCanyon;
	private bool mIsLeft;
	private bool mIsRight;
	private bool mIsPowerUp;
	/// <summary>
	/// Counts how many level-section thresholds have been passed (0, 1 or 2). It gates the
	/// NextSection and EndRace calls at the end of GenerateRoad.
	/// </summary>
	private int mSectionNb;
	/// <summary>
	/// Extra max speed added through AdjustMaxSpeed. It is kept apart from mMaxSpeed so that the
	/// winter-mode recomputation of mMaxSpeed does not wipe it.
	/// </summary>
	private float mAddedSpeed;
	/// <summary>
	/// Fuel-cheat damping value. It is set to 1 after a forced power-up and lowered by 0.1 on each
	/// power-up roll, so forced picks grow more likely over time.
	/// </summary>
	private float mSpecialPowerUp;
	private bool mFollowCanvas;
	private int[] mRoadCanvas;
	private int mCurrentRoadCanvasSection;
	private ParticleEmitter mSpeedEffect;

	// Containers
	private List< GameObject > mRoadSectionSpawned;
	private List< GameObject > mObstacleSpawned;
	private List< GameObject > mEnvironmentObjectSpawned;
	private List< GameObject > mRoadblockSpawned;

	////////////////////
	// CONSTANT
	static float ROAD_INTRO_UNSPAWN_DISTANCE_Z = -70f;
	/// <summary>
	/// Both unspawn constants hold -70, so the two Switch methods at the bottom swap between equal
	/// values.
	/// </summary>
	static float ROAD_UNSPAWN_DISTANCE_Z = -70f;

	////////////////////
	// PROPERTIES
	float mRoadUnspawnDistanceZ = ROAD_UNSPAWN_DISTANCE_Z;


	////////////////////
	// GAMEOBJECTS OPERATION

	/* Method called to get the game object (environment object) at front of the container */
	public GameObject GetFirstEnvObj()
	{
		// The list is kept in spawn order, and removals keep the rest in order, so index 0 is the
		// oldest environment object still alive.
		if( mEnvironmentObjectSpawned != null && mEnvironmentObjectSpawned.Count > 0 )
		{
			return mEnvironmentObjectSpawned[0];
		}

		return null;
	}

	////////////////////
	// LOGIC
	public RoadManager( GameObject[] aRoadSection, GameObject[] aObstacles, GameObject[] aEnvObjs, GameObject[] aRoadblocks, GameObject[] aPowerUps )
	{
		Debug.Log( "CHASE : Road manager created" + StatsManager.GetAttemptDistance() );

		// Particle emission is zeroed at start and raised by MainGameLoop only once the speed
		// passes the effect threshold.
		mSpeedEffect = GameManager.GetInstance().mSpeedEffectObj.GetComponent<ParticleEmitter>();
		mSpeedEffect.minEmission = 0f;
		mSpeedEffect.maxEmission = 0f;
		
		mCurrentRoadCanvasSection = 0;
		
		mSpecialPowerUp = 0f;
		mAddedSpeed = 0f;
		mActive = true;
		mLastRBWasTrain = false;

		mRoadSectionPrefabs = aRoadSection;
		mObstaclesPrefabs = aObstacles;
		mEnvObjPrefabs = aEnvObjs;
		mRoadblockPrefabs = aRoadblocks;
		mPowerUpPrefabs = aPowerUps;

		mRoadSectionSpawned = new List< GameObject >();
		mObstacleSpawned = new List< GameObject >();
		mEnvironmentObjectSpawned = new List< GameObject >();
		mRoadblockSpawned = new List< GameObject >();
		
		// The max speed is the base value plus the player's upgrade. GetMaxSpeed adds mAddedSpeed
		// on top.
		mMaxSpeed = GameManager.GetInstance().GetGameProperties().mBaseMaxSpeed + StatsManager.GetMaxSpeedUpgrade();
		mWantedLength = GameManager.GetInstance().GetGameProperties().mRoadLength;

		mFollowCanvas = GameManager.GetInstance().GetGameProperties().mFollowRoadCanvas;
		mRoadCanvas = GameManager.GetInstance().GetGameProperties().mRoadCanvas;
		mSpeedEffectThreshold = GameManager.GetInstance().GetGameProperties().mPercentSpeedEffectStart;
		mNoObstacleAtStartLength = GameManager.GetInstance().GetGameProperties().mNoObstacleAtStartLength;

		mSectionNb = 0;
		mSpawnRoadblock = false;
		mRoadblockIsNear = false;
		mIsLeft = false;
		mIsRight = false;

		// The far clip is kept 5 units short of the generated road length, so the end of the road,
		// where new sections pop in, is never drawn.
		GameManager.GetInstance().mCamera.farClipPlane = mWantedLength - 5;
	
		mRoadLength = 0;
		// Example: with a max speed of 60 and 4 seconds to reach it, acceleration is 15 units per
		// second squared. Deceleration uses the base max speed without the upgrade.
		mAcceleration = mMaxSpeed / StatsManager.GetTimeToReachMaxSpeed();
		mDecceleration =  GameManager.GetInstance().GetGameProperties().mBaseMaxSpeed / StatsManager.GetTimeToReachMaxSpeed();
		// On sand, speed drops by a third of max speed per second, down to the sand floor applied
		// in MainGameLoop.
		mSandDecceleration = mMaxSpeed / 3f;
	}
	
	////////////////////	
	void MainGameLoop( float aDeltaTime )
	{
		if( StatsManager.IsWinterMode() )
		{
			// In winter mode the max speed is rebuilt every frame from distance. For example, a
			// distance of 1000 adds 5 to the base max speed.
			mMaxSpeed = GameManager.GetInstance().GetGameProperties().mBaseMaxSpeed + Mathf.RoundToInt( StatsManager.GetAttemptDistance()/200 );
		}

		// Check if a roadblock is near
		mRoadblockIsNear = false;	
		
		if( mRoadblockSpawned.Count > 0 )
		{		
			// Only the front roadblock is checked. A tag of "Untagged" excludes a roadblock from
			// the near test even when it is within range.
			if( mRoadblockSpawned[0].transform.position.z < GameManager.GetInstance().GetGameProperties().mRoadblockIsNearDistance && mRoadblockSpawned[0].tag != "Untagged")
			{
				mRoadblockIsNear = true;
			}
		}
		
		// While there is fuel, or the coyote is invincible, speed rises toward the maximum.
		// Otherwise it coasts down to zero.
		if( StatsManager.GetFuel() > 0 || GameManager.GetInstance().GetCoyoteManager().IsInvincible() )
		{
			if( GameManager.GetInstance().GetCoyoteManager().IsOnSand() )
			{
				mCurrentSpeed -= mSandDecceleration * aDeltaTime;
				
				// Any speed at or below mSandMaxSpeed is set to it, so sand keeps the speed at
				// that floor rather than slowing it further, even when entering slower.
				if( mCurrentSpeed <= GameManager.GetInstance().GetGameProperties().mSandMaxSpeed )
				{
					mCurrentSpeed = GameManager.GetInstance().GetGameProperties().mSandMaxSpeed;
				}
			}
			else if( mCurrentSpeed < GetMaxSpeed() )
			{
				// This step can overshoot the maximum for one frame. The else branch clamps it on
				// the next frame.
				mCurrentSpeed += mAcceleration * aDeltaTime;
			}
			else
			{				
				mCurrentSpeed = GetMaxSpeed();
			}
		}
		else
		{
			mCurrentSpeed -= mDecceleration * aDeltaTime;
			
			if( mCurrentSpeed < 0 )
			{
				mCurrentSpeed = 0;
			}
		}

		if(( mCurrentSpeed/GetMaxSpeed() ) > mSpeedEffectThreshold )
		{
			// Emission grows with the speed above the threshold. Example: max 100, threshold 0.8,
			// speed 90 gives (90 - 80) * 4 = 40 for both min and max emission.
			mSpeedEffect.minEmission = ( mCurrentSpeed - ( mSpeedEffectThreshold * GetMaxSpeed() ) ) * 4f;
			mSpeedEffect.maxEmission = ( mCurrentSpeed - ( mSpeedEffectThreshold * GetMaxSpeed() ) ) * 4f;
		}
		else
		{
			mSpeedEffect.minEmission = 0;
			mSpeedEffect.maxEmission = 0;
		}

		// Generation runs before translation, so new sections appended at mRoadLength move this
		// frame together with the rest.
		GenerateRoad( true );
		TranslateAndRemoval( aDeltaTime );

		// This keeps mRoadLength matched to the distance every spawned object moved in
		// TranslateAndRemoval.
		mRoadLength -= mCurrentSpeed * aDeltaTime;

		if( !StatsManager.IsWinterMode() )
		{
			if( GameManager.GetInstance().GetGameState() != GameState.ROADBLOCK_END )
			{
				// The rocket pitch scales linearly with speed (60 gives 1). It is forced to 0 in
				// the ROADBLOCK_END state, and left untouched in winter mode.
				GameManager.GetInstance().GetCoyoteManager().SetRocketPitch( mCurrentSpeed / 60 );
			}
			else
			{
				GameManager.GetInstance().GetCoyoteManager().SetRocketPitch( 0 );
			}
		}
	}

	////////////////////
	// ACTIVE
	public void SetActive( bool aIsActive )
	{
		mActive = aIsActive;
	}

	public bool IsActive()
	{
		return mActive;
	}

	////////////////////
	// ROAD GENERATION AND MOVEMENTS MANAGEMENT

	/* Update method */
	public void Update( float aDeltaTime )
	{
		if( !mActive )
		{
			// While inactive, nothing moves or spawns and the speed particles are silenced.
			// mCurrentSpeed keeps its value for when the manager is reactivated.
			mSpeedEffect.minEmission = 0f;
			mSpeedEffect.maxEmission = 0f;
			return;
		}

		MainGameLoop( aDeltaTime );
	}		
	
	/* Method called to get the first roadblock in road block container */
	public GameObject GetRoadblock()
	{
		if( mRoadblockSpawned.Count > 0 )
		{
			return mRoadblockSpawned[0];
		}
		
		return null;
	}
		
	/* Method called to get informations about if a roadblock is near */
	public bool IsRoadblockNear()
	{
		// Refreshed once per MainGameLoop, so the value reflects the last active frame.
		return mRoadblockIsNear;
	}
	
	/* Destroy the first road block container */
	public void DestroyRoadblock()
	{
		if( mRoadblockSpawned.Count > 0 )
		{
			// Removes only the front entry from the list, so later proximity checks and
			// translations move on to the next roadblock.
			mRoadblockSpawned.RemoveAt(0);
		}
	}
	
	/* Destroy an environment object by position */
	public void DestroyEnvObj( float aZ, float aRange )
	{
		for( int i = 0; i < mEnvironmentObjectSpawned.Count; i++ )
		{
			// Matches objects whose z lies within aRange of aZ on either side, inclusive. The i--
			// after RemoveAt keeps the next element from being skipped.
			if( mEnvironmentObjectSpawned[i].transform.position.z <= aZ + aRange && mEnvironmentObjectSpawned[i].transform.position.z >= aZ - aRange )
			{
				Object.DestroyImmediate( mEnvironmentObjectSpawned[i] );
				mEnvironmentObjectSpawned.RemoveAt(i);
				i--;
			}
		}
	}
		
	/* Method called to translate all the road element and remove them when their distance is too much */
	public void TranslateAndRemoval( float aDeltaTime )
	{
        // Road section
		float changeValueRoad = -1;

		// Road sections are translated in their own local space (Translate without Space.World),
		// unlike the other object groups below.
		for( int i = 0; i < mRoadSectionSpawned.Count; i++ )
		{
			mRoadSectionSpawned[i].transform.Translate( new Vector3( 0, 0, -(mCurrentSpeed*aDeltaTime) ) );
			
			float distFromTunnelStart = 0;
			
			// In a run of consecutive tunnel or canyon sections, only the first one in list order
			// computes its drop. The rest reuse changeValueRoad so the run stays level. Any plain
			// section resets changeValueRoad to -1.
			if( mRoadSectionSpawned[i].CompareTag( "IsTunnel" ) || mRoadSectionSpawned[i].CompareTag( "IsCanyon" ) )
			{
				if( changeValueRoad < 0 )
				{
					if( mRoadSectionSpawned[i].transform.position.z > mNoObstacleAtStartLength )
					{
						// Sections ahead of the no-obstacle distance are lowered to create a
						// slope. Example: with mNoObstacleAtStartLength 20 and z 80, a tunnel
						// section drops to y -6, while a plain section (divided by 15) drops to y
						// -4.
						distFromTunnelStart = ( mRoadSectionSpawned[i].transform.position.z - mNoObstacleAtStartLength ) / 10;
					}
		
					changeValueRoad = distFromTunnelStart;
				}
				else
				{
					distFromTunnelStart = changeValueRoad;
				}
			}
			else
			{
				changeValueRoad = -1; // Reinitialize value
				
				if( mRoadSectionSpawned[i].transform.position.z > mNoObstacleAtStartLength )
				{
					distFromTunnelStart = ( mRoadSectionSpawned[i].transform.position.z - mNoObstacleAtStartLength ) / 15;
				}
			}
						
			mRoadSectionSpawned[i].transform.position = new Vector3( mRoadSectionSpawned[i].transform.position.x, -distFromTunnelStart, mRoadSectionSpawned[i].transform.position.z );
			
			// A section is removed once its far edge (centre plus half its renderer depth) is
			// behind the unspawn distance.
			if( mRoadSectionSpawned[i].transform.position.z + mRoadSectionSpawned[i].renderer.bounds.size.z/2 < mRoadUnspawnDistanceZ )
			{
				Object.Destroy( mRoadSectionSpawned[i] );
				mRoadSectionSpawned.RemoveAt(i);
				i --;
			}

		}
		
		// Obstacles
		for( int i = 0; i < mObstacleSpawned.Count; i++ )
		{
			// Entries can be null here, so they are skipped rather than moved or removed.
			if( mObstacleSpawned[i] != null )
			{
				mObstacleSpawned[i].transform.Translate( new Vector3( 0, 0, -(mCurrentSpeed*aDeltaTime) ), Space.World );

				float changeValueObs = 0;
				
				if( mObstacleSpawned[i].transform.position.z > mNoObstacleAtStartLength )
				{	
					// Obstacles, scenery and roadblocks all use the gentler divisor 30. Example: z
					// 80 with a no-obstacle length of 20 gives y -2.
					changeValueObs = ( mObstacleSpawned[i].transform.position.z - mNoObstacleAtStartLength ) / 30;
				}
				
				mObstacleSpawned[i].transform.position = new Vector3( mObstacleSpawned[i].transform.position.x, -changeValueObs, mObstacleSpawned[i].transform.position.z );

				// Items that pass 5 units behind the player are resolved here: a hazard still
				// carrying its tag counts as dodged, and a power-up still carrying its tag counts
				// as missed.
				if(mObstacleSpawned[i].transform.position.z < -5)
				{
					if(mObstacleSpawned[i].CompareTag("PianoObs")|| mObstacleSpawned [i].CompareTag ("TNTObs") ||
					   mObstacleSpawned[i].CompareTag("AnvilObs") || mObstacleSpawned [i].CompareTag ("BearTrapObs") ||
					   mObstacleSpawned[i].CompareTag("CactusObs") || mObstacleSpawned [i].CompareTag ("RockObs"))
					{
						StatsManager.ObstacleDodged();
						// Untagging stops a hazard from being counted again.
						// DestroyAllObstaclesInRange also untags hazards, so the ones it
						// neutralises are not counted as dodged.
						mObstacleSpawned[i].tag= "Untagged";
					}
					if(mObstacleSpawned[i].CompareTag("Credit") || mObstacleSpawned[i].CompareTag("SpeedBoost") ||
					   mObstacleSpawned [i].CompareTag ("MiniCoyote") || mObstacleSpawned[i].CompareTag("Invincibility") ||
					   mObstacleSpawned[i].CompareTag("Fuel") || mObstacleSpawned [i].CompareTag ("MegaBoost"))
					{
						GameManager.GetInstance().GetCoyoteManager().CoyoteMissPower();
					}

					Object.Destroy( mObstacleSpawned[i] );
					mObstacleSpawned.RemoveAt( i );
					i--;
				}
			}
		}

		// Environment objects
		for( int i = 0; i < mEnvironmentObjectSpawned.Count; i++ )
		{
			mEnvironmentObjectSpawned[i].transform.Translate( new Vector3( 0, 0, -(mCurrentSpeed*aDeltaTime) ), Space.World );
				
			float changeValueEnvObj = 0;
			
			if( mEnvironmentObjectSpawned[i].transform.position.z > mNoObstacleAtStartLength )
			{
				changeValueEnvObj = ( mEnvironmentObjectSpawned[i].transform.position.z - mNoObstacleAtStartLength ) / 30;
			}

			mEnvironmentObjectSpawned[i].transform.position = new Vector3( mEnvironmentObjectSpawned[i].transform.position.x, -changeValueEnvObj, mEnvironmentObjectSpawned[i].transform.position.z );
	
			if( mEnvironmentObjectSpawned[i].transform.position.z < mRoadUnspawnDistanceZ )
			{
				Object.Destroy( mEnvironmentObjectSpawned[i] );
				mEnvironmentObjectSpawned.RemoveAt(i);
				i --;
			}
		}

		// Roadblocks
		for( int i = 0; i < mRoadblockSpawned.Count; i++ )
		{
			mRoadblockSpawned[i].transform.Translate( new Vector3( 0, 0, -(mCurrentSpeed*aDeltaTime) ), Space.World );

			float changeValueRB = 0;
			
			if( mRoadblockSpawned[i].transform.position.z > mNoObstacleAtStartLength )
			{
				changeValueRB = ( mRoadblockSpawned[i].transform.position.z - mNoObstacleAtStartLength ) / 30;
			}
			
			mRoadblockSpawned[i].transform.position = new Vector3( mRoadblockSpawned[i].transform.position.x, -changeValueRB, mRoadblockSpawned[i].transform.position.z );

			// Roadblocks stay alive until 25 units behind the player, which is farther back than
			// obstacles and closer than the section unspawn distance.
			if( mRoadblockSpawned[i].transform.position.z < -25 )
			{
				Object.Destroy( mRoadblockSpawned[i] );
				mRoadblockSpawned.RemoveAt(i);
				i --;
			}
		}
	}
	
	/* Method called to translate a component */
	public void TranslateComponent( Component aObject, float aDeltaTime )
	{
		// Moves an outside object by the same per-frame distance as the road, so it appears fixed
		// to the road.
		aObject.transform.Translate( new Vector3( 0, 0, -(mCurrentSpeed*aDeltaTime) ), Space.World );
	}
	
	/* Method called to translate a game object */
	public void TranslateGameObject( GameObject aObject, float aDeltaTime )
	{
		aObject.transform.Translate( new Vector3( 0, 0, -(mCurrentSpeed*aDeltaTime) ), Space.World );
	}
	
	/* Method called to destroy all the obstacles */
    public void DestroyAllObstacles()
    {
        for( int i = 0; i < mObstacleSpawned.Count; i ++ )
        {
            Object.DestroyObject( mObstacleSpawned[i] );
        }
        
        // Each object is destroyed before the list is emptied, so no spawned obstacle is left
        // orphaned in the scene.
        mObstacleSpawned.Clear();
    }	
	
	/* Method called to destroy the obstacles which are in the distance range of transform */
	public void DestroyAllObstaclesInRange( Transform aTransform, float aRange )
	{
		for( int i = 0; i < mObstacleSpawned.Count; i ++ )
		{
			if( mObstacleSpawned[i] != null )
			{
				if( (mObstacleSpawned[i].transform.position - aTransform.position).magnitude <= aRange )
				{
					// Neutralises obstacles without destroying them. They are hidden, untagged so
					// pickup, dodge and miss logic ignores them, and their collider is made solid
					// instead of a trigger. They still scroll and are removed as usual.
					GameManager.GetInstance().SetRenderers( mObstacleSpawned[i], false );
					mObstacleSpawned[i].tag = "Untagged";
					BoxCollider GOBC = mObstacleSpawned[i].GetComponent<BoxCollider>();
					GOBC.isTrigger = false;
				}
			}
		}
	}
	
	/* Method called to generate dynamically the road, true if we want obstacles else false */
	public void GenerateRoad( bool aWithObstacles )
	{
		// ID of the prefab
		int toGenerateID = 0;
		
		// Keeps appending sections until the far end reaches mWantedLength. toGenerateID is
		// declared outside the loop, so when no spawn is requested the previous ID is reused,
		// starting at 0 (CENTER).
		while( mRoadLength < mWantedLength )
		{
			// Constants
	        int CENTER = 0;
	        int CANYON = 1;
	        // Each special group occupies three consecutive prefab indices: the base index enters,
	        // +1 continues and +2 exits. CANYON_RIGHT (13) is used only for the end section.
	        int TUNNEL = 4;
	        int RIGHT = 7;
	        int LEFT = 10;
	        int CANYON_RIGHT = 13;	
			int nbObjectToSpawn = 0;
			
			mIsPowerUp = false;
			
			// Different possibilites of generation if there is a special level (tunnel or canyon)
			if( aWithObstacles || mRoadLength > mNoObstacleAtStartLength )
			{
				RoadSectionManager.ReturnType rsmValue = GameManager.GetInstance().GetRoadSectionManager().GetNextSpawn();
			
				switch( rsmValue )
				{
				case RoadSectionManager.ReturnType.SpawnOrRemoveCanyon :
						// Each SpawnOrRemove value toggles its state flag. The first call spawns
						// the entry piece and the next one spawns the exit piece.
						if( mIsCanyon )
						{
							toGenerateID = CANYON + 2;
							mIsCanyon = false;
						}
						else
						{
							toGenerateID = CANYON;
							mIsCanyon = true;
						}
						break;
						
				case RoadSectionManager.ReturnType.SpawnOrRemoveTunnel :
						if( mIsTunnel )
						{
							toGenerateID = TUNNEL + 2;
							mIsTunnel = false;
						}
						else
						{
							toGenerateID = TUNNEL;
							mIsTunnel = true;
						}
						break;
						
				case RoadSectionManager.ReturnType.SpawnOrRemoveLeft :
						// Side entry and exit rows get one or two objects, because Random.Range
						// with int arguments excludes the upper bound.
						nbObjectToSpawn = Random.Range(1,3);
						if( mIsLeft )
						{
							toGenerateID = RIGHT + 2;
							mIsLeft = false;
						}
						else
						{
							toGenerateID = RIGHT;
							mIsLeft = true;
						}
						break;
						
				case RoadSectionManager.ReturnType.SpawnOrRemoveRight :
						nbObjectToSpawn = Random.Range(1,3);
						if( mIsRight )
						{
							toGenerateID = LEFT + 2;
							mIsRight = false;
						}
						else
						{
							toGenerateID = LEFT;
							mIsRight = true;
						}
						break;
						
				case RoadSectionManager.ReturnType.Roadblock :
						// A roadblock keeps the current layout's continuation piece, so the
						// roadblock goes inside the active canyon, tunnel or side section. The
						// roadblock itself is placed later, at the section's ObstaclePoint.
						if( mIsCanyon )
						{
							toGenerateID = CANYON + 1;
						}
						else if( mIsTunnel )
						{
							toGenerateID = TUNNEL + 1;	
						}
						else if( mIsLeft )
                        {
                            toGenerateID = RIGHT + 1;
                        }
                        else if( mIsRight )
                        {
                            toGenerateID = LEFT + 1;
                        }
                        else
                        {
							toGenerateID = CENTER;
                        }

						mSpawnRoadblock = true;
						break;	

				// Power-up rows place exactly one object. mIsPowerUp makes that object come from
				// the power-up prefabs instead of the obstacle prefabs.
				case RoadSectionManager.ReturnType.PowerUp :
						mIsPowerUp = true;
						nbObjectToSpawn = 1;
						if( mIsCanyon )
						{
							toGenerateID = CANYON + 1;
						}
						else if( mIsTunnel )
						{
							toGenerateID = TUNNEL + 1;	
						}
						else if( mIsLeft )
                        {
                            toGenerateID = RIGHT + 1;
                        }
                        else if( mIsRight )
                        {
                            toGenerateID = LEFT + 1;
                        }
                        else
                        {
							toGenerateID = CENTER;
                        }
						break;

				case RoadSectionManager.ReturnType.EmptyRow :
				case RoadSectionManager.ReturnType.OneObject :
                case RoadSectionManager.ReturnType.TwoObject :
                case RoadSectionManager.ReturnType.ThreeObject :
                case RoadSectionManager.ReturnType.FourObject :
						// The enum's numeric value is used directly as the object count, so the
						// values of these five members decide how many objects a row gets.
						nbObjectToSpawn = (int)rsmValue;
						if( mIsCanyon )
                        {
                            toGenerateID = CANYON + 1;
                        }
                        else if( mIsTunnel )
                        {
                            toGenerateID = TUNNEL + 1;
                        }
						else if( mIsLeft )
						{
							// Each ordinary row inside a side section has a 25% chance to spawn
							// the exit piece. RoadSectionManager is told about the exit so its
							// state matches mIsLeft and mIsRight here.
							if(Random.value < 0.25f)
							{
								toGenerateID = RIGHT + 2;
								GameManager.GetInstance().GetRoadSectionManager().SetIsLeft(false);
								mIsLeft = false;
							}
							else
							{
	                        	toGenerateID = RIGHT + 1;
							}
                        }
                        else if( mIsRight )
                        {
							if(Random.value < 0.25f)
							{
								toGenerateID = LEFT + 2;
								GameManager.GetInstance().GetRoadSectionManager().SetIsRight(false);
								mIsRight = false;
							}
							else
							{
                        		toGenerateID = LEFT + 1;
							}
                        }
                        else
                        {
							toGenerateID = CENTER;
                        }
						break;
				
				case RoadSectionManager.ReturnType.EndSection :
						toGenerateID = CANYON_RIGHT;
						break;
						
				default :
						Debug.Log( "ANOTHER RETURN TYPE !!! SHOULD NOT HAPPEN" );
						break;
				}
			}
		
			// Generation
			GameObject roadSection = Object.Instantiate( mRoadSectionPrefabs[ toGenerateID ], new Vector3( 0, 0, mRoadLength + (mRoadSectionPrefabs[ toGenerateID ].renderer.bounds.size.z-0.25f)/2 ), new Quaternion() ) as GameObject;
			
			mRoadSectionSpawned.Add( roadSection );
			mRoadLength += mRoadSectionPrefabs[toGenerateID].renderer.bounds.size.z-0.25f;
			
			// Spawn environments objects with multiple choices
			for( int i = 0 ; i < roadSection.transform.GetChildCount() ; i++ )
			{
				GameObject child = roadSection.transform.GetChild(i).gameObject;
				
				if( child.tag == "EnvironmentPoint" )
				{					
					EnvironmentSpawner eSpawner = child.GetComponent<EnvironmentSpawner>();
					
					if( eSpawner != null )
					{
						// The spawner's mRandom is the chance of placing anything. The prefab
						// index range is chosen by the spawner type: 0–7 mountains, 8–13 tunnel,
						// 14–16 canyon, 17–18 winter, 19 sand. The upper bounds are exclusive.
						if( Random.value <= eSpawner.mRandom )
						{
							int rand = 0;
							switch( eSpawner.mType )
							{
							case (int)EnvObjLevelType.MOUNTAINS :
								rand = Random.Range( 0, 8 );
								break;
							case (int)EnvObjLevelType.TUNNEL :
								rand = Random.Range( 8, 14 );
								break;
							case (int)EnvObjLevelType.CANYON :
								rand = Random.Range( 14, 17 );
								break;
							case (int)EnvObjLevelType.WINTER :
								rand = Random.Range( 17, 19 );
								break;
							case (int)EnvObjLevelType.SAND :
								rand = 19;
								break;
							default:
								rand = Random.Range( 0, 8 );
								break;
							}
		
							Vector3 offset = new Vector3( Random.Range( eSpawner.mOffsetMinRange.x, eSpawner.mOffsetMaxRange.x ),
							                              Random.Range( eSpawner.mOffsetMinRange.y, eSpawner.mOffsetMaxRange.y ),
							                              Random.Range( eSpawner.mOffsetMinRange.z, eSpawner.mOffsetMaxRange.z ) );
		
							GameObject spawnObj = Object.Instantiate( mEnvObjPrefabs[ rand ],
							                                          child.transform.position + offset,
						    	                                      mEnvObjPrefabs[ rand ].transform.rotation ) as GameObject;
		
							// Random Scale
							float scaleFactor = Random.Range( eSpawner.mScaleFactorRange.x, eSpawner.mScaleFactorRange.y );
							spawnObj.transform.localScale = new Vector3( scaleFactor, scaleFactor, scaleFactor );
		
							// Random Rotation
							float rotY = Random.Range( eSpawner.mRotationYRange.x, eSpawner.mRotationYRange.y );
							// Setting eulerAngles replaces the prefab rotation passed to
							// Instantiate, so only the random Y rotation remains.
							spawnObj.transform.eulerAngles = new Vector3( 0, rotY, 0 );
		
							// Store to generate
							mEnvironmentObjectSpawned.Add( spawnObj );
						}
					}
					else
					{
						Debug.Log( "No Environment Spawner on this EnvironmentPoint object !!!" );
					}
				}
				
				if( child.tag == "LimitHolder" )
				{	
					for( int j = 0 ; j < child.transform.childCount ; j++ )
					{
						// Each child of a LimitHolder is registered with the coyote manager as a
						// limit node.
						GameManager.GetInstance().GetCoyoteManager().AddLimitNode( child.transform.GetChild(j).gameObject );
					}
				}
				
				if( child.tag == "ObstaclePoint" )
				{
					if( aWithObstacles || mRoadLength > mNoObstacleAtStartLength )
					{
						ObstacleGenerator og = child.GetComponent<ObstacleGenerator>();
						
						// Generate a roadblock
						if( mSpawnRoadblock )
						{
							int rand = Random.Range( 0, mRoadblockPrefabs.Length );
							mSpawnRoadblock = false;
							
							// When index 1 is drawn twice in a row, the second draw becomes index
							// 2. Example: a first draw of 1 sets the flag and spawns 1, and the
							// next draw of 1 spawns 2 and clears the flag. Draws of other indices
							// leave the flag as it is.
							if( rand == 1 )
							{
								if( mLastRBWasTrain )
								{
									rand = 2;
									mLastRBWasTrain = false;
								}
								else
								{
									mLastRBWasTrain = true;
								}
							}
							
							// The roadblock is placed two lane widths along x from the
							// ObstaclePoint, which is the middle of the five lane positions 0–4.
							GameObject roadblock = Object.Instantiate( mRoadblockPrefabs[rand], new Vector3( child.transform.position.x+(og.mDistanceBetween*2), child.transform.position.y, child.transform.position.z ), mRoadblockPrefabs[rand].transform.rotation ) as GameObject;
							mRoadblockSpawned.Add( roadblock );
							
							if( roadblock.CompareTag( "Boulder" ) )
							{
								roadblock.transform.Translate( new Vector3( -10, 0, 0 ), Space.World );
							}
						}
						// Generate all the obstacles
						else
						{
							List< int > positionID = new List<int>();
							// Lanes are drawn without replacement, so no two objects in a row
							// share a lane. Tunnels and canyons offer three lanes instead of five.
							int nbPosition = 5;
						
							if( mIsTunnel || mIsCanyon )
							{
								nbPosition = 3;
							}
						
							for( int j = 0 ; j < nbPosition ; j++ )
							{
								positionID.Add(j);
							}
							
							int compteurNbObjSpawned = 0;
							for( int j = 0 ; j < nbObjectToSpawn ; j++ )
							{
								compteurNbObjSpawned ++;
								int randType = Random.Range( 0, mObstaclesPrefabs.Length );
								
								// Inside a tunnel, obstacle type 0 is never used. A draw of 0 is
								// re-rolled from 1 upward.
								if( mIsTunnel && randType == 0 )
								{
									randType = Random.Range( 1, mObstaclesPrefabs.Length );
								}
								
								int randPosID = Random.Range( 0, positionID.Count );
								int newPos = 0;
								newPos = positionID[randPosID];
								positionID.RemoveAt( randPosID );
								
								GameObject spawnObj = null;
								
								if( mIsPowerUp )
								{
									int randPowerUp = Random.Range( 0, 100 );

									for( int powerUpIndex = 0; powerUpIndex < mPowerUpPrefabs.Length; powerUpIndex++ )
									{
										// The roll of 0–99 picks the first power-up whose
										// mPowerUpLuck cutoff is at least the roll. With cutoffs
										// 40 and 70, for example, a roll of 55 picks index 1.
										if( randPowerUp <= GameManager.GetInstance().mPowerUpLuck[powerUpIndex] )
										{
											randPowerUp = powerUpIndex;
											break;
										}
									}
									
									
									if( GameManager.GetInstance().GetGameProperties().mEnableFuelCheat )
									{
										mSpecialPowerUp -= 0.1f;
										float fuelRatio = StatsManager.GetFuel() / GameManager.GetInstance().GetGameProperties().mFuelAtStart;
										
										// Lower fuel raises the chance of forcing index 4.
										// Example: fuel ratio 0.25 and mSpecialPowerUp 0.5 give
										// about 0.75 * 0.5 = 0.375. After a forced pick the 0.1
										// decrements start again from 1.
										if (Random.value > fuelRatio && Random.value > mSpecialPowerUp)
										{
											mSpecialPowerUp = 1f;
											randPowerUp = 4;
										}
									}

									GameObject go = mPowerUpPrefabs[ randPowerUp ];
									Vector3 spawnPos = new Vector3( child.transform.position.x+(newPos*og.mDistanceBetween), child.transform.position.y, child.transform.position.z + Random.Range(-5f, 5f));

									spawnObj = Object.Instantiate( go, spawnPos, mPowerUpPrefabs[ randPowerUp ].transform.rotation ) as GameObject;
								}
								else
								{
									GameObject go = mObstaclesPrefabs[ randType ];
									// Objects sit in their chosen lane along x, with up to 5 units
									// of random z jitter around the point.
									Vector3 spawnPos = new Vector3( child.transform.position.x+(newPos*og.mDistanceBetween), child.transform.position.y, child.transform.position.z + Random.Range(-5f, 5f));

									spawnObj = Object.Instantiate( go, spawnPos, mObstaclesPrefabs[ randType ].transform.rotation ) as GameObject;
								}
								
								mObstacleSpawned.Add( spawnObj );
							}
							
							// The lanes left unused in this row are handed to the roadrunner
							// manager together with the ObstaclePoint.
							GameManager.GetInstance().GetRoadrunnerManager().AddRoadrunnerObstaclePoint( child, positionID );
						}
					}
				}
			}
		}
		
		// Level section - First section
		if(StatsManager.GetAttemptDistance() > GameManager.GetInstance().GetGameProperties().mDistanceFirstSectionEnd && !mIsCanyon && !mIsTunnel && mSectionNb == 0)
		{
			mSectionNb ++;
			GameManager.GetInstance().GetRoadSectionManager().NextSection();
		}
		
		// Level section - Second section
		if(StatsManager.GetAttemptDistance() > GameManager.GetInstance().GetGameProperties().mDistanceSecondSectionEnd && !mIsCanyon && !mIsTunnel && mSectionNb == 1)
		{
			mSectionNb ++;
			GameManager.GetInstance().GetRoadSectionManager().NextSection();
		}

		// Level section - Last section
		if(StatsManager.GetAttemptDistance() > GameManager.GetInstance().GetGameProperties().mDistanceThirdSectionEnd && mSectionNb == 2)
		{
			// The last threshold has no canyon or tunnel guard, and it ends the race through
			// RoadSectionManager.
			GameManager.GetInstance().GetRoadSectionManager().EndRace();
		}
		
		/* 
		 * IF NO GENERATION : No obstacle and road generation at start of the game because you cannot see a thing.
		 * We need to move the already existing road section to avoid bugs.
		*/
		if( !aWithObstacles )
		{
			// Pulls all sections and the road end back by 50 units, so the next call has room to
			// generate more road in front.
			for( int i = 0; i < mRoadSectionSpawned.Count; i++ )
			{
				mRoadSectionSpawned[i].transform.Translate( new Vector3( 0, 0, -50 ) );
			}

			mRoadLength -= 50;
		}
	}

	////////////////////
	public void AffectCurrentSpeed( float aSpeed )
	{
		mCurrentSpeed += aSpeed;
		if( mCurrentSpeed < 0 )
		{
			mCurrentSpeed = 0;
		}

		// The speed is clamped to between 0 and GetMaxSpeed. SetCurrentSpeed below writes its
		// value unclamped.
		if( mCurrentSpeed > GetMaxSpeed() )
		{
			mCurrentSpeed = GetMaxSpeed();
		}
	}

	////////////////////
	public void SetCurrentSpeed( float aSpeed )
	{
		mCurrentSpeed = aSpeed;
	}

	////////////////////	
	public float GetCurrentSpeed()
	{
		return mCurrentSpeed;
	}
	
	////////////////////
	public void AdjustMaxSpeed( float aValue )
	{
		// Adjustments accumulate, so a boost is undone by passing the negative value.
		mAddedSpeed += aValue;
	}
	
	////////////////////
	public float GetMaxSpeed()
	{
		return mMaxSpeed + mAddedSpeed;
	}

	////////////////////
	public void SwitchToIntroductionUnspawnDistance()
	{
		// Sets the threshold that TranslateAndRemoval uses to cull road sections and environment
		// objects.
		mRoadUnspawnDistanceZ = ROAD_INTRO_UNSPAWN_DISTANCE_Z;
	}

	public void SwitchToMainGameUnspawnDistance()
	{
		mRoadUnspawnDistanceZ = ROAD_UNSPAWN_DISTANCE_Z;
	}
}
