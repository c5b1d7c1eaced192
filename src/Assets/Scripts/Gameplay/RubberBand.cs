/*
 * Runs a rubber-band roadblock. Once the object's z drops below 75 it shows the coyote's scissors
 * and starts a RoadblockMinigame, and the result comes back through MinigameEnd. On success the
 * scissors cut at z ≤ 9. On failure, at z ≤ 5 it stops the road, the roadrunner and player
 * control, switches to its own camera and runs a slow-motion death sequence timed by the "Hit"
 * clip. About 1.5 s after that clip ends it loads "EndRaceResult". OnDisable resets timeScale and
 * hides the scissors.
 */
using UnityEngine;

public class RubberBand : MonoBehaviour
{
		public Camera mCamera;
		
		private RoadblockMinigame mMinigameManager;
		
		private GameObject mCoyote;
		private GameObject mRocket;
		private GameObject mCoyoteMesh;
		private GameObject mToFollow;
		
		private float mScissorCutTime;
		private bool mScissorsCut;
		private bool mReadyToMinigame;
		private bool mMinigameEnd;
		private bool mSuccess;
		private bool mDeathSequenceStarted;
		private bool mReachedMax;
		
		private bool mSoundHitRubber2;
		
		private float mDeathTime;
		private float mTimeStarted;
		
		private float mTimeBeforeQuit;

		/// <summary>
		/// The death sequence lowers Time.timeScale, so it is reset to 1 here; without this, slow
		/// motion would outlive this object.
		/// </summary>
		void OnDisable()
		{
				Time.timeScale = 1.0f;
				GameManager.GetInstance().GetCoyoteManager().ShowScissors(false);
		}
		
		void Start()
		{
				mScissorCutTime = 0.0f;
				mScissorsCut = false;
			
				mMinigameManager = null;
				mDeathSequenceStarted = false;
				
				mReadyToMinigame = false;
				mMinigameEnd = false;
				mReachedMax = false;
				
				mSuccess = false;
				
				mCamera.enabled = false;
				mDeathTime = 0.0f;
				mTimeBeforeQuit = 0.0f;
				
				mCoyote = GameManager.GetInstance().GetCoyoteManager().GetCoyoteObject();
				mCoyoteMesh = GameManager.GetInstance().GetCoyoteManager().GetCoyoteMeshObject();
				mRocket = GameManager.GetInstance().GetCoyoteManager().GetRocketObject();
				
				// Scans direct children for "RubBand_Main", then its direct children for
				// "RubBand_bn_l_End". The last match wins, and mToFollow stays null if none is
				// found. That bone is the FX anchor, the camera target and the rocket's follow
				// point.
				for(int i = 0; i<gameObject.transform.GetChildCount(); ++i)
				{
						if(gameObject.transform.GetChild(i).gameObject.name == "RubBand_Main")
						{
								for(int j = 0; j<gameObject.transform.GetChild(i).GetChildCount(); ++j)
								{
										if(gameObject.transform.GetChild(i).GetChild(j).gameObject.name == "RubBand_bn_l_End")
										{
												mToFollow = gameObject.transform.GetChild(i).GetChild(j).gameObject;
										}
								}
						}
				}
		}
		
		/// <summary>
		/// Only records the result; Update acts on these flags once the band's z passes the success
		/// or failure threshold.
		/// </summary>
		public void MinigameEnd(bool aSuccess)
		{
				mMinigameEnd = true;
				mSuccess = aSuccess;
		}
					
		// Update is called once per frame
		void Update ()
		{
				float deltaTime = Time.deltaTime;
					
				// The minigame is created with new and is advanced from here each frame once it
				// exists.
				if(null != mMinigameManager)
						mMinigameManager.Update();
					
				if(true == mScissorsCut)
				{
						mScissorCutTime += deltaTime;
					
						// Hides the scissors one second after the cut; the call repeats on every
						// later frame.
						if(mScissorCutTime >= 1.0f)
						{
								GameManager.GetInstance().GetCoyoteManager().ShowScissors(false);
						}
				}
					
				// mReadyToMinigame makes the launch happen only once.
				if(gameObject.transform.position.z < 75.0f && false == mReadyToMinigame)
				{
						// Launch Minigame
						mReadyToMinigame = true;
						
						GameManager.GetInstance().GetCoyoteManager().ShowScissors(true);
						GameManager.GetInstance().GetCoyoteManager().ScissorsOutAnimation();
					
						// The hit window scales with road speed: at 80 it stays 0.175, and at 120
						// it becomes 0.175 × 1.5 = 0.2625.
						float hitTime = 0.175f;
						float speedFactor = GameManager.GetInstance().GetRoadManager().GetCurrentSpeed() / 80.0f;
						hitTime*= speedFactor;
						mMinigameManager = new RoadblockMinigame(gameObject, 3.0f, 0.1f, hitTime);
				}
					
				if(true == mMinigameEnd && true == mSuccess)
				{
						// End for retry	
						if(gameObject.transform.position.z <= 9.0f && false == mScissorsCut)
						{
								mScissorsCut = true;
							
						SoundFXManager.GetInstance().PlaySound("ActivateSCISSORS");

								GameManager.GetInstance().GetCoyoteManager().ScissorsCutAnimation();
								GameManager.GetInstance().GetFXManager().SpawnFX(14, mToFollow, new Vector3(0,0,0),false, false);
							
								gameObject.animation.Play("out");	
						}
				}
					
				// mDeathSequenceStarted makes this block run once; failure triggers nearer (z ≤ 5)
				// than the success cut.
				if(true == mMinigameEnd && false == mSuccess && false == mDeathSequenceStarted)
				{
						// The player hit the Rubber Band
						if(gameObject.transform.position.z <= 5.0f)
						{
								GameManager.GetInstance().GetRoadrunnerManager().SetActive(false);
								GameManager.GetInstance().GetCoyoteManager().SetControl(false);
								
								GameManager.GetInstance().GetRoadManager().SetActive(false);
								GameManager.GetInstance().SetGameState(GameState.ROADBLOCK_END);
								GameManager.GetInstance().mCamera.GetComponent<InGameGUI>().SetActive(false);
							
								GameManager.GetInstance().GetCoyoteManager().ShowScissors(false);
							
								// Camera
								mCamera.enabled = true;
							
						SoundFXManager.GetInstance().ManageRocketSound(0.0f, false);
							
								// Animation
								gameObject.animation.Play("Hit");
								// Starts the Hit clip 0.75 s in; later phases key off this clip
								// time.
								gameObject.animation["Hit"].time = 0.75f;
							
								// Coyote
								mCoyote.transform.parent = null;
								GameManager.GetInstance().GetRoadManager().DestroyAllObstacles();
							
								mRocket.transform.eulerAngles = new Vector3(0, 180, 0);
								mCoyote.transform.position = gameObject.transform.position;
							
								// Anim
								GameManager.GetInstance().GetCoyoteManager().PlayRubberbandHit();
							
								mDeathSequenceStarted = true;
								mDeathTime = 0.0f;
								
								SoundFXManager.GetInstance().PlaySound("HitRubber");
								GameManager.GetInstance().SetFailMusic();
						}
				}
					
				// While timeScale is above 0.2 and before mReachedMax, time slows by 1.9 per
				// scaled second and the camera rises 0.025 per frame. Once Hit reaches 1.2 s, a
				// dolly runs over one real second.
				if(mDeathSequenceStarted)
				{
						if(true == mReachedMax)
						{
								// Uses realtimeSinceStartup so the dolly ignores timeScale. The
								// value is clamped to 0..1, moving local x from 4.5 to 0.09 and z
								// from -0.8 to 11.0.
								mDeathTime = (Time.realtimeSinceStartup - mTimeStarted) / 1.0f;
								if(mDeathTime < 0.0f)
								{
										mDeathTime = 0.0f;
								}
								if(mDeathTime > 1.0f)
								{
										mDeathTime = 1.0f;
								}
								mCamera.transform.localPosition = new Vector3(4.5f - (4.41f * mDeathTime), mCamera.transform.localPosition.y, -0.8f + (11.8f * mDeathTime));
						}
						mCamera.transform.LookAt(mToFollow.transform);
						// Keeps only yaw so the camera never pitches or rolls while tracking the
						// bone.
						mCamera.transform.localEulerAngles = new Vector3(0, mCamera.transform.localEulerAngles.y, 0);
					
						if(Time.timeScale > 0.2f && false == mReachedMax)
						{
								mCamera.transform.localPosition = new Vector3(mCamera.transform.localPosition.x, mCamera.transform.localPosition.y + 0.025f, mCamera.transform.localPosition.z);
								Time.timeScale -= 1.9f * Time.deltaTime;	
						}
						// From Hit time 1.4 s, timeScale climbs by 4.9 per scaled second, capped
						// at 1.
						if(gameObject.animation["Hit"].time >= 1.4f)
						{
								Time.timeScale += 4.9f * Time.deltaTime;
								if(Time.timeScale > 1.0f)
								{
										Time.timeScale = 1.0f;
								}
						}
							
						// Until 0.9 s the rocket tracks the bone's x and z. After that it drifts
						// along -z at 20 × deltaTime × (1 − timeScale), so it stops once time is
						// back to normal.
						if(gameObject.animation["Hit"].time <= 0.9f)
						{
								mRocket.transform.position = new Vector3(mToFollow.transform.position.x, mRocket.transform.position.y, mToFollow.transform.position.z);
						}
						else
						{
								mRocket.transform.position += new Vector3(0, 0, -20.0f * (Time.deltaTime * (1.0f - Time.timeScale)));		
						}
							
						if(gameObject.animation["Hit"].time >= 1.2f && false == mReachedMax)
						{
								mReachedMax = true;
								mTimeStarted = Time.realtimeSinceStartup;
						}
							
						if(mCoyote.animation["Coyote_RubberBand"].time > 1.6f && false == mSoundHitRubber2)
						{
								mSoundHitRubber2 = true;
								SoundFXManager.GetInstance().PlaySound("HitRubber2");
						}
							
						// The renderer.enabled check makes the hide-and-FX step happen once, after
						// the coyote clip passes 2.1 s.
						if(mCoyote.animation["Coyote_RubberBand"].time > 2.1f && true == mCoyoteMesh.renderer.enabled)
						{
								GameManager.GetInstance().SetRenderers(mRocket, false);
								mCoyoteMesh.renderer.enabled = false;
							
								GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(13, mCoyote, new Vector3(0,3,5), false);
						}
				}
		
				// Waits 1.5 scaled seconds after Hit stops playing before restoring MAIN_GAME and
				// loading the results scene.
				if(mDeathSequenceStarted && gameObject.animation.IsPlaying("Hit") == false)
				{
						mTimeBeforeQuit += Time.deltaTime;
						if(mTimeBeforeQuit > 1.5f)
						{
								GameManager.GetInstance().SetGameState(GameState.MAIN_GAME);
								Application.LoadLevel("EndRaceResult");
						}
				}
		}
}
