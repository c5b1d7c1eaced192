/*
 * Builds a train-crossing roadblock. Start lays NB_TRACKS track pieces and a quality-dependent
 * number of random wagons along x. Each frame the wagons slide along +x and wrap back past
 * mXThreshold, and tracks and wagons sink in y with distance beyond mNoObstacleAtStartLength. When
 * z falls below 80 a RoadblockMinigame starts and reports through MinigameEnd. Success makes the
 * coyote jump once; failure switches cameras, explodes the train at z ≤ 2, pans, then loads
 * "EndRaceResult". The component disables itself once the first track passes z < -10, and
 * OnDisable destroys the wagons and tracks.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainManager : MonoBehaviour
{
		/// <summary>
		/// Fixes the size of mSpawnedTrack and the bound of every track loop.
		/// </summary>
		private const int NB_TRACKS = 40;
		
		
		public	Camera	mCamera;
		public GameObject mTrainTrackPrefab;
		public GameObject mWreckPrefab;
		private GameObject mWreck1;
		private GameObject mWreck2;
		private GameObject mWreck3;
		
		private GameObject[] mSpawnedTrack;
		private GameObject[] mWagonPrefabs;
		public GameObject mTrainSoundPrefab;
		private GameObject mTrainSound;
	
		private List<GameObject> mSpawnedWagons;
		
		private float mTrainSpeed;
		private float mNoObstacleAtStartLength;
		private float mXThreshold;
		private int mNbWagons;
		
		private RoadblockMinigame mMinigameManager;

		private bool mReadyToMinigame;
		private bool mMinigameEnd;
		private bool mSuccess;
		
		private bool mExplode;
		
		private bool mFirstCameraMove;
		private float mTimeBeforeSecondMove;
		private bool mSecondCameraMove;
		
		private bool mJumped;
		
		/// <summary>
		/// Removes index 0 mNbWagons times, matching the count Start added, then destroys each
		/// track piece.
		/// </summary>
		void OnDisable()
		{
				if(null != mSpawnedWagons)
				{
						for(int i=0; i<mNbWagons; ++i)
						{
								DestroyObject(mSpawnedWagons[0]);
								mSpawnedWagons.RemoveAt(0);
						}
				}
				for(int i=0; i<NB_TRACKS; ++i)
				{
						Object.Destroy(mSpawnedTrack[i]);
				}
				mSpawnedTrack = null;
		}
		
		// Use this for initialization
		void Start ()
		{
				// Lower quality divides wagon count and wrap threshold using integer division for
				// the count: 12 wagons become 4 on LOW and 6 on MEDIUM.
				switch(StatsManager.GetQualitySetting())
				{
				case StatsManager.QualityMode.LOW:
						mNbWagons = GameManager.GetInstance().GetGameProperties().mNbWagons / 3;
						mXThreshold = GameManager.GetInstance().GetGameProperties().mTrainHalfWidth / 3;
						break;
				case StatsManager.QualityMode.MEDIUM:
						mNbWagons = GameManager.GetInstance().GetGameProperties().mNbWagons / 2;
						mXThreshold = GameManager.GetInstance().GetGameProperties().mTrainHalfWidth / 2;
						break;
				case StatsManager.QualityMode.HIGH:
						mNbWagons = GameManager.GetInstance().GetGameProperties().mNbWagons;
						mXThreshold = GameManager.GetInstance().GetGameProperties().mTrainHalfWidth;
						break;
				}
			
				// Set Members
				mSpawnedWagons = new	List<GameObject>();
				mSpawnedTrack = new	GameObject[NB_TRACKS];
				
				mWagonPrefabs = GameManager.GetInstance().GetWagonPrefabs();
				mNoObstacleAtStartLength = GameManager.GetInstance().GetGameProperties().mNoObstacleAtStartLength;
				
				mCamera.enabled = false;
				mExplode = false;
				mJumped = false;
			
				mFirstCameraMove = false;
				mSecondCameraMove = false;
				mTimeBeforeSecondMove = 0.0f;

				// Instantiate Wagons
				for(int i=0; i<mNbWagons; ++i)
				{
						// The integer Random.Range excludes its max, so any prefab index can be
						// picked. Wagon i sits at mXThreshold + x − i × (width of prefab 0 + 0.5);
						// with width 10, wagon 2 is 21 units behind the first.
						int randWagon = Random.Range(0, mWagonPrefabs.Length);

						GameObject wagon = (GameObject)Instantiate(mWagonPrefabs[randWagon], new Vector3(mXThreshold + this.transform.position.x - i * mWagonPrefabs[0].renderer.bounds.size.x - i * 0.5f,
								this.transform.position.y + 3,
								this.transform.position.z), mWagonPrefabs[randWagon].transform.rotation); 	
						mSpawnedWagons.Add(wagon);
				}
				
				// Instantiate Track
				for(int i=0; i<NB_TRACKS; ++i)
				{
						// Pieces run from x + 30 downward, one prefab width apart: 30, 30 − w, …
						// down to 30 − 39w.
						mSpawnedTrack[i] = (GameObject)Instantiate(mTrainTrackPrefab, this.transform.position + new Vector3(30.0f - i * mTrainTrackPrefab.renderer.bounds.size.x, 0, 0), mTrainTrackPrefab.transform.rotation);
				}
				
				mTrainSpeed = GameManager.GetInstance().GetGameProperties().mTrainSpeed;
				
				// Minigame
				mReadyToMinigame = false;
				mMinigameEnd = false;
				mSuccess = false;
				
				mMinigameManager = null;
		}
		
		public void MinigameEnd(bool aSuccess)
		{
			mMinigameEnd = true;
			mSuccess = aSuccess;
		}			
		// Update is called once per frame
		void Update ()
		{
				float deltaTime = Time.deltaTime;

				if(null != mMinigameManager)
						mMinigameManager.Update();

				if(gameObject.transform.position.z < 80.0f && false == mReadyToMinigame)
				{
						// Launch Minigame
						mReadyToMinigame = true;
						
						// Same speed scaling as the rubber band: road speed 40 halves the window
						// to 0.0875.
						float hitTime = 0.175f;
						float speedFactor = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / 80.0f;
						hitTime*= speedFactor;
						mMinigameManager = new RoadblockMinigame(gameObject, 3.0f, 0.1f, hitTime);
				}
			
				// mJumped keeps the jump and its sound to one call.
				if(true == mMinigameEnd && true == mSuccess && false == mJumped)
				{
						mJumped = true;
					
						SoundFXManager.GetInstance().PlaySound("ActivateSPRING");
					
						// End for retry
						GameManager.GetInstance().GetCoyoteManager().Jump();
				}

				// mCamera.enabled doubles as the once-only flag, since this block turns it on at
				// its end.
				if(true == mMinigameEnd && false == mSuccess && false == mCamera.enabled)
				{
						GameManager.GetInstance().SetGameState(GameState.ROADBLOCK_END);
						SoundFXManager.GetInstance().PlaySoundLooping("TrainLoop");
						
						GameManager.GetInstance().GetRoadrunnerManager().SetActive(false);
						GameManager.GetInstance().GetCoyoteManager().SetControl(false);
					
						GameManager.GetInstance().GetCoyoteManager().GetRocketObject().transform.position = new Vector3(0,0,0);
						GameManager.GetInstance().GetRoadManager().DestroyAllObstacles();
						
						mCamera.enabled = true;
					
					SoundFXManager.GetInstance().ManageRocketSound(0.0f, false);
						
						GameManager.GetInstance().GetRoadManager().DestroyEnvObj(gameObject.transform.position.z, 6.0f);
				}
				// On failure this runs from the switching frame onward, holding road speed at 30
				// each frame.
				if(true == mMinigameEnd && false == mSuccess && true == mCamera.enabled)
				{
						GameManager.GetInstance().GetRoadManager().SetCurrentSpeed(30.0f);
				}

				// Train is dead.
				if(true == mMinigameEnd && false == mSuccess)
				{
						// mExplode makes the wreck spawn happen once, when z ≤ 2.
						if(gameObject.transform.position.z <= 2.0f && false == mExplode)
						{
								// Explode
							
							SoundFXManager.GetInstance().PlaySound("Explosion");
							SoundFXManager.GetInstance().PlaySound("Debris");
							GameManager.GetInstance().SetFailMusic();
							
								mExplode = true;
								mFirstCameraMove = true;

								// Spawn wagon !							
								mWreck1 = (GameObject)Instantiate(mWreckPrefab, gameObject.transform.position + new Vector3(-0.5f, 1.5f, 0), gameObject.transform.rotation);
								mWreck2 = (GameObject)Instantiate(mWreckPrefab, gameObject.transform.position + new Vector3(0.0f, 1.0f, 0), gameObject.transform.rotation);
								mWreck3 = (GameObject)Instantiate(mWreckPrefab, gameObject.transform.position + new Vector3(0.5f, 1.0f, 0), gameObject.transform.rotation);
								
								// Integer Random.Range excludes the max, so the velocity change on
								// each piece has x in -10..9 and y always 2. The z range differs
								// per wreck (5..14, 5..19, 10..24) so the three spread apart, and
								// each torque axis gets 0..150.
								for(int i = 0; i<mWreck1.transform.GetChildCount();++i)
								{
									mWreck1.transform.GetChild(i).gameObject.rigidbody.AddForce(new Vector3(Random.Range(-10,10),Random.Range(2,3),Random.Range(5,15)),ForceMode.VelocityChange);
									mWreck1.transform.GetChild(i).gameObject.rigidbody.AddTorque(new Vector3(Random.value * 150,Random.value * 150,Random.value * 150));
								}
								for(int i = 0; i<mWreck2.transform.GetChildCount();++i)
								{
									mWreck2.transform.GetChild(i).gameObject.rigidbody.AddForce(new Vector3(Random.Range(-10,10),Random.Range(2,3),Random.Range(5,20)),ForceMode.VelocityChange);
									mWreck2.transform.GetChild(i).gameObject.rigidbody.AddTorque(new Vector3(Random.value * 150,Random.value * 150,Random.value * 150));
								}
								for(int i = 0; i<mWreck3.transform.GetChildCount();++i)
								{
									mWreck3.transform.GetChild(i).gameObject.rigidbody.AddForce(new Vector3(Random.Range(-10,10),Random.Range(2,3),Random.Range(10,25)),ForceMode.VelocityChange);
									mWreck3.transform.GetChild(i).gameObject.rigidbody.AddTorque(new Vector3(Random.value * 150,Random.value * 150,Random.value * 150));
								}

								GameManager.GetInstance().GetRoadManager().SetActive(false);
								GameManager.GetInstance().SetGameState(GameState.ROADBLOCK_END);
								GameManager.GetInstance().mCamera.GetComponent<InGameGUI>().SetActive(false);
							
						GameManager.GetInstance().SetRenderers(GameManager.GetInstance().GetCoyoteManager().GetRocketObject(), false);
						
						GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(1, gameObject, new Vector3(0,0,0), false);
						GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(2, gameObject, new Vector3(0,0,0), false);

						}
				}
			
			
				if(true == mMinigameEnd && false == mSuccess)
				{
			
					if(true == mExplode)
					{
						// FX
						if(true == mFirstCameraMove)
						{
							// Yaw grows 90° per scaled second; eulerAngles.y reads back in 0..360,
							// so the pan ends once it reaches 320.
							mCamera.transform.eulerAngles = new Vector3(0, mCamera.transform.eulerAngles.y + 90 * deltaTime, 0);
							
							if(mCamera.transform.eulerAngles.y >= 320)
							{
								mFirstCameraMove = false;
								mSecondCameraMove = true;
								
								GameManager.GetInstance().GetCoyoteManager().PlayTrainHit();
							}
						}
						
						if(true == mSecondCameraMove)
						{
								// Waits 3 scaled seconds after the pan before returning to
								// MAIN_GAME and loading results.
								mTimeBeforeSecondMove += deltaTime;
								
								if(mTimeBeforeSecondMove > 3.0f)
								{
								
									GameManager.GetInstance().SetGameState(GameState.MAIN_GAME);
									Application.LoadLevel("EndRaceResult");
								}
						}
					}
				}
				
				// Added ground instantiation management
				float currentSpeed = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed();
				if(false == GameManager.GetInstance().GetRoadManager().IsActive())
					currentSpeed = 0;

				// Once the first track piece is behind z −10, disabling triggers OnDisable
				// cleanup, and the return skips the rest of the frame.
				if(mSpawnedTrack[0].transform.position.z < -10.0f)
				{
						// We've passed the spawned ground, delete ourself !
						enabled = false;
						return;
				}

				for(int i = 0; i<NB_TRACKS; ++i)
				{
						// Reparented every frame so tracks move with this object.
						mSpawnedTrack[i].transform.parent = this.gameObject.transform;
						float yOffset = 0.0f;
						// Sinks by 1/30 of the distance beyond the start length: 90 units beyond
						// gives y = −3.
						if(mSpawnedTrack[i].transform.position.z > mNoObstacleAtStartLength)
						{
								yOffset = (mSpawnedTrack[i].transform.position.z - mNoObstacleAtStartLength) / 30;
						}
						mSpawnedTrack[i].transform.position = new Vector3(mSpawnedTrack[i].transform.position.x, -yOffset, mSpawnedTrack[i].transform.position.z);
				}
			
				if(null != mSpawnedWagons)
				{
						for(int i = 0; i<mSpawnedWagons.Count;++i)
						{
								// Translate
								mSpawnedWagons[i].transform.Translate(new Vector3(mTrainSpeed * deltaTime, 0, 0),Space.World);
					
								mSpawnedWagons[i].transform.parent = this.gameObject.transform;
					
								
							// Check for respawn
							if(mSpawnedWagons[i].transform.position.x > mXThreshold)
							{
								mSpawnedWagons[i].transform.Translate(new Vector3(-(mNbWagons * mSpawnedWagons[0].renderer.bounds.size.x) - (mNbWagons * 0.5f), 0, 0),Space.World);
							}
					
							// Handle elevation
							float yOffset = 0.0f;
							if(mSpawnedWagons[i].transform.position.z > mNoObstacleAtStartLength)
							{
									yOffset = (mSpawnedWagons[i].transform.position.z - mNoObstacleAtStartLength) / 30;
							}
							mSpawnedWagons[i].transform.position = new Vector3(mSpawnedWagons[i].transform.position.x, -yOffset, mSpawnedWagons[i].transform.position.z);
						}
				}
		}
}
