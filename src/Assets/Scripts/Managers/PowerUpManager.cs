/*
 * Tracks timed power-ups on the player's rocket through a lazily created singleton. Init must run
 * before AddActivePower or Update, because it fetches the rocket and GUI and builds the reusable
 * Powers records. AddActivePower either extends a running timed power or resets its record, starts
 * its visual effects and queues it. Update, called with the elapsed frame time, applies each
 * queued power on its first tick, counts its time down afterwards, and reverses the effect and
 * removes it when the time runs out. Credits and fuel barrels are queued only for the GUI and are
 * dropped on the next Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpManager
{
	public enum PowerType
	{
		CREDITS=0,
		SPEED_BOOST=1,
		MINI_COYOTE=2,
		INVINCIBILITY=3,
		BARREL_OF_FUEL=4,
		MEGA_BOOST=5
	};

	private static PowerUpManager mInstance;
	private List<Powers> mActivePowers;
	private InGameGUI mGUI;

	private Powers mMegaBoost;
	private Powers mSpeedBoost;
	private Powers mMiniCoyote;
	private Powers mInvincibility;

	private GameObject mRocket;
	private GameObject mFXInvincibility;

	/// <summary>
	/// applied records that Update has done the start step for the power. active records that it is
	/// queued, so a repeat pickup extends timeLeft instead of queueing a second copy.
	/// </summary>
	private class Powers
	{
		public PowerType powerType;
		public float timeLeft;
		public bool applied;
		public bool active;

		public Powers(PowerType aPowerType)
		{
			powerType = aPowerType;
			timeLeft = 0.0f;
			applied = false;
			active = false;
		}
	}
	
	// Use this for initialization
	public void Init()
	{
		mRocket = GameManager.GetInstance().GetCoyoteManager().GetRocketObject();

		mActivePowers = new List<Powers>();

		// There is one shared record per timed type, reused across pickups so its active flag can
		// detect repeats.
		mSpeedBoost = new Powers(PowerType.SPEED_BOOST);
		mMegaBoost = new Powers(PowerType.MEGA_BOOST);
		mMiniCoyote = new Powers(PowerType.MINI_COYOTE);
		mInvincibility = new Powers(PowerType.INVINCIBILITY);

		mGUI = GameManager.GetInstance().mCamera.GetComponent<InGameGUI>();
	}

	/// <summary>
	/// The instance is created on the first call, but Init is still needed before use.
	/// </summary>
	public static PowerUpManager GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new PowerUpManager();
		}
		return mInstance;
	}

	public void AddActivePower(PowerType aPower, float aTime)
	{
		switch (aPower)
		{
			case PowerType.INVINCIBILITY:
			{
				// While active, only the time grows, so the effect is not spawned or queued again.
				if (mInvincibility.active)
				{
					mInvincibility.timeLeft += aTime;
				}
				else
				{
					mFXInvincibility = GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(9,mRocket, new Vector3(0.0f, 0.5f, 0.0f), true);
					mInvincibility.timeLeft = aTime;
					mInvincibility.applied = false;
					mInvincibility.active = true;
					mActivePowers.Add(mInvincibility);
					mGUI.PowerUpShow(PowerType.INVINCIBILITY);
				}
				break;
			}
			case PowerType.MINI_COYOTE:
			{
				if (mMiniCoyote.active)
				{
					// Clearing applied makes Update shrink the rocket again if it was already
					// growing back after expiry.
					mMiniCoyote.applied = false;
					mMiniCoyote.timeLeft += aTime;
				}
				else
				{
					mMiniCoyote.timeLeft = aTime;
					mMiniCoyote.applied = false;
					mMiniCoyote.active = true;

					mActivePowers.Add(mMiniCoyote);
					mGUI.PowerUpShow(PowerType.MINI_COYOTE);
				}
				break;
			}
			case PowerType.SPEED_BOOST:
			{
				// A running mega boost swallows a speed boost pickup, and no time is added.
				if (mMegaBoost.active)
				{
					break;
				}
				if (mSpeedBoost.active)
				{
					mSpeedBoost.timeLeft += aTime;
				}
				else
				{
					GameManager.GetInstance().GetCameraManager().SpeedBoost(0.5f,5.0f,6.0f,12.0f,12.0f);
					mSpeedBoost.timeLeft = aTime;
					mSpeedBoost.applied = false;
					mSpeedBoost.active = true;

					mActivePowers.Add(mSpeedBoost);
					mGUI.PowerUpShow(PowerType.SPEED_BOOST);
				}
				break;
			}
			case PowerType.MEGA_BOOST:
			{
				if (mMegaBoost.active)
				{
					mMegaBoost.timeLeft += aTime;
				}
				else
				{
					// Zeroing the timer makes Update end the speed boost on a later tick and
					// subtract its 10 from max speed, so the boosts never stack.
					if(mSpeedBoost.active)
					{
						mSpeedBoost.timeLeft = 0.0f;
					}
					GameManager.GetInstance().GetCoyoteManager().CoyoteBoost();
					GameManager.GetInstance().GetCameraManager().SpeedBoost(0.5f,7.0f,8.0f,15.0f,15.0f);
					mMegaBoost.timeLeft = aTime;
					mMegaBoost.applied = false;
					mMegaBoost.active = true;

					mActivePowers.Add(mMegaBoost);
					mGUI.PowerUpShow(PowerType.MEGA_BOOST);
				}
				break;
			}
			default:
			{
				mActivePowers.Add(new Powers(aPower));
				mGUI.PowerUpShow(aPower);
				break;
			}
		}
	}
	
	public void Update (float aDeltaTime)
	{
		// Each RemoveAt inside the loop is followed by index--, so the element shifted into that
		// slot is not skipped.
		for (int index=0; index<mActivePowers.Count; index++)
		{
			switch(mActivePowers[index].powerType)
			{
				case PowerType.CREDITS:
				{
					mActivePowers.RemoveAt(index);
					index--;
					break;
				}
				case PowerType.SPEED_BOOST:
				{
					mActivePowers[index].active = true;
					// With fuel above 1, current speed is pinned to the raised max speed on every
					// tick of the boost.
					if (StatsManager.GetFuel() > 1.0f)
					{
						GameManager.GetInstance().GetRoadManager().SetCurrentSpeed(GameManager.GetInstance().GetRoadManager().GetMaxSpeed());
					}
					// The first tick adds 10 to max speed and later ticks count down. On expiry
					// the same 10 is subtracted, so the pair nets zero.
					if (mActivePowers[index].applied)
					{
						mActivePowers[index].timeLeft -= aDeltaTime;
						if (mActivePowers[index].timeLeft <= 0.0f)
						{
							mActivePowers[index].active = false;
							GameManager.GetInstance().GetRoadManager().AdjustMaxSpeed(-10.0f);
							mActivePowers.RemoveAt(index);
							index--;
						}
					}
					else
					{
						GameManager.GetInstance().GetRoadManager().AdjustMaxSpeed(10.0f);
						mActivePowers[index].applied = true;
					}
					break;
				}
				case PowerType.MEGA_BOOST:
				{
					mActivePowers[index].active = true;
					if (StatsManager.GetFuel() > 1.0f)
					{
						GameManager.GetInstance().GetRoadManager().SetCurrentSpeed(GameManager.GetInstance().GetRoadManager().GetMaxSpeed());
					}
					if (mActivePowers[index].applied)
					{
						mActivePowers[index].timeLeft -= aDeltaTime;
						if (mActivePowers[index].timeLeft <= 0.0f)
						{
							GameManager.GetInstance().GetRoadManager().AdjustMaxSpeed(-20.0f);
							mActivePowers[index].active = false;
							mActivePowers.RemoveAt(index);
							index--;
						}
					}
					else
					{
						// Mega boost uses 20 in place of 10, removed again on expiry.
						GameManager.GetInstance().GetRoadManager().AdjustMaxSpeed(20.0f);
						mActivePowers[index].applied = true;
					}
					break;
				}
				case PowerType.MINI_COYOTE:
				{
					mActivePowers[index].active = true;
					if (mActivePowers[index].applied)
					{
						mActivePowers[index].timeLeft -= aDeltaTime;
						if (mActivePowers[index].timeLeft <= 0.0f)
						{
							// After expiry the rocket grows back at 0.75 per second. From 0.5 this
							// takes about 0.67 seconds, and the record stays active throughout.
							if (mRocket.transform.localScale.x < 1.0f)
							{
								mRocket.transform.localScale = mRocket.transform.localScale +
									new Vector3(0.75f*aDeltaTime,0.75f*aDeltaTime,0.75f*aDeltaTime);
							}
							else
							{
								mActivePowers[index].active = false;
								mRocket.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
								mActivePowers.RemoveAt(index);
								index--;
							}
						}
					}
					else
					{
						// The timer does not run while shrinking. The scale falls at 0.75 per
						// second and snaps to exactly 0.5 once it reaches that size.
						if (mRocket.transform.localScale.x > 0.5f)
						{
							mRocket.transform.localScale = mRocket.transform.localScale -
								new Vector3(0.75f*aDeltaTime,0.75f*aDeltaTime,0.75f*aDeltaTime);
						}
						else
						{
							mRocket.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
							mActivePowers[index].applied = true;
						}
					}
					break;
				}
				case PowerType.INVINCIBILITY:
				{
					mActivePowers[index].active = true;
					if (mActivePowers[index].applied)
					{
						mActivePowers[index].timeLeft -= aDeltaTime;
						if (mActivePowers[index].timeLeft <= 0.0f)
						{
							// This destroys the effect spawned by AddActivePower.
							Object.Destroy(mFXInvincibility);
							mActivePowers[index].active = false;
							mActivePowers.RemoveAt(index);
							GameManager.GetInstance().GetCoyoteManager().SetInvincible(false);
							index--;
						}
					}
					else
					{
						// Invincibility starts on the first Update tick, not at pickup.
						mActivePowers[index].applied = true;
						GameManager.GetInstance().GetCoyoteManager().SetInvincible(true);
					}
					break;
				}
				case PowerType.BARREL_OF_FUEL:
				{
					mActivePowers.RemoveAt(index);
					index--;
					break;
				}
			}
		}
	}

}
