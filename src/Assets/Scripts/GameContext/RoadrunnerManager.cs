/*
 * Moves the Road Runner ahead of the coyote, along z by its lead and along x by steering, and
 * places the spawned object at (mX, 0, mDistance) on each Update call. In RUN the lead grows or
 * shrinks by the gap between its own pace and the road's current speed, clamped between the
 * configured minimum and maximum. Reaching the minimum counts a grab attempt and switches to
 * ESCAPE, which pushes it back to the maximum at its fixed speed. In winter mode it starts in
 * WINTER_WAIT at a short lead and moves on only after WinterStartEnd plays the flee animation.
 * Callers feed obstacle rows through AddRoadrunnerObstaclePoint, and the steering reads them front
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadrunnerManager
{
    #region Attributes

    /// <summary>
    /// WINTER_WAIT holds still until WinterStartEnd; WINTER_FLEE waits for the Flee animation to
    /// end and then goes to ESCAPE; ESCAPE returns to RUN at the maximum lead.
    /// </summary>
    enum RoadrunnerState
    {
        RUN,
        ESCAPE,
        WINTER_WAIT,
        WINTER_FLEE
    }

    #region Private Variables

    bool mActive;
    bool mVisible;
    /// <summary>
    /// Makes the WINTER_FLEE beep play once per flee; WinterStartEnd resets it.
    /// </summary>
    bool mBeepPlayed;

    GameObject mRoadrunner;

    RoadrunnerState mState;

    // Lead over the coyote: the coyote stays near z = 0 while the road scrolls toward it
    float mDistance;
    /// <summary>
    /// Sideways position, steered toward the nearest free lane of the front row.
    /// </summary>
    float mX;

    float mMinimumDistance;
    float mMaximumDistance;
    float mSpeed;
    /// <summary>
    /// Beyond this lead the renderers are turned off.
    /// </summary>
    float mDissapearDistance;

    // Obstacle rows ahead, with the lanes each one leaves free
    List<GameObject> mObstaclePoints;
    /// <summary>
    /// Matches mObstaclePoints index for index, so both lists are always added to and removed from
    /// together.
    /// </summary>
    List<List<int>> mFreeLanes;

    // The Road Runner paces a little under the coyote's top speed (without boosts)
    static float ROADRUNNER_PACE = 0.8f;
    // Obstacles of a row are spread this far around its point
    static float ROW_HALF_LENGTH = 5.0f;
    /// <summary>
    /// Starting lead in winter mode, used in place of the maximum.
    /// </summary>
    static float WINTER_START_DISTANCE = 6.0f;
    /// <summary>
    /// Time into the Flee animation, in seconds, at which the beep sounds.
    /// </summary>
    static float BEEP_TIME = 0.2f;

    #endregion
    #endregion

    #region Methods

    /// <summary>
    /// Reads the limits and speed from GameProperties, so GameManager must already hold them when
    /// this runs.
    /// </summary>
    public RoadrunnerManager(GameObject aPrefab)
    {
        GameProperties lProperties = GameManager.GetInstance().GetGameProperties();

        mMinimumDistance = lProperties.mRoadrunnerMinimumDistance;
        mMaximumDistance = lProperties.mRoadrunnerMaximumDistance;
        mSpeed = lProperties.mRoadrunnerSpeed;
        mDissapearDistance = lProperties.mRoadrunnerDissapearDistance;

        mObstaclePoints = new List<GameObject>();
        mFreeLanes = new List<List<int>>();

        mActive = true;
        mVisible = true;
        mX = 0;

        if (StatsManager.IsWinterMode())
        {
            mState = RoadrunnerState.WINTER_WAIT;
            mDistance = WINTER_START_DISTANCE;
        }
        else
        {
            mState = RoadrunnerState.RUN;
            mDistance = mMaximumDistance;
        }

        mRoadrunner = (GameObject)UnityEngine.Object.Instantiate(aPrefab, new Vector3(mX, 0, mDistance), aPrefab.transform.rotation);
    }

    public GameObject GetRoadrunnerObject()
    {
        return mRoadrunner;
    }

    public float GetRoadRunnerDistance()
    {
        return mDistance;
    }

    /// <summary>
    /// Deactivating also hides the object; after reactivation it stays hidden until the next Update
    /// sets visibility from the lead.
    /// </summary>
    public void SetActive(bool aIsActive)
    {
        mActive = aIsActive;

        if (!aIsActive)
        {
            SetVisible(false);
        }
    }

    /// <summary>
    /// aFreeLanes may be empty; while such a row is at the front, it gives no steering target. The
    /// steering only reads the front row, so rows should be added nearest first.
    /// </summary>
    public void AddRoadrunnerObstaclePoint(GameObject aPoint, List<int> aFreeLanes)
    {
        mObstaclePoints.Add(aPoint);
        mFreeLanes.Add(aFreeLanes);
    }

    /// <summary>
    /// Acts only in WINTER_WAIT, so repeated calls, or calls outside winter mode, do nothing.
    /// </summary>
    public void WinterStartEnd()
    {
        if (mState == RoadrunnerState.WINTER_WAIT)
        {
            mState = RoadrunnerState.WINTER_FLEE;
            mBeepPlayed = false;
            mRoadrunner.animation.Play("Flee");
        }
    }

    #region Update

    /// <summary>
    /// Returns at once while inactive, so position and visibility stay frozen.
    /// </summary>
    public void Update(float aDeltaTime)
    {
        if (!mActive)
        {
            return;
        }

        switch (mState)
        {
            case RoadrunnerState.RUN:
                {
                    // RUN moves only during MAIN_GAME; in any other game state the lead holds.
                    if (GameManager.GetInstance().GetGameState() == GameState.MAIN_GAME)
                    {
                        // E.g. a pace of 40 against a road speed of 50 over 0.1 s loses 1 unit of
                        // lead.
                        mDistance += (GetRoadrunnerSpeed() - GameManager.GetInstance().GetRoadManager().GetCurrentSpeed()) * aDeltaTime;

                        if (mDistance > mMaximumDistance)
                        {
                            mDistance = mMaximumDistance;
                        }

                        // This is checked after the maximum clamp, so touching the minimum both
                        // clamps the lead and triggers the grab.
                        if (mDistance <= mMinimumDistance)
                        {
                            mDistance = mMinimumDistance;
                            GrabAttempt();
                        }
                    }
                    break;
                }
            case RoadrunnerState.ESCAPE:
                {
                    // Moves at the fixed configured speed, regardless of the road speed.
                    mDistance += mSpeed * aDeltaTime;

                    if (mDistance >= mMaximumDistance)
                    {
                        mDistance = mMaximumDistance;
                        mState = RoadrunnerState.RUN;
                    }
                    break;
                }
            case RoadrunnerState.WINTER_FLEE:
                {
                    // Fires on the first frame the Flee clip passes BEEP_TIME.
                    if (mRoadrunner.animation["Flee"].time >= BEEP_TIME && !mBeepPlayed)
                    {
                        mBeepPlayed = true;
                        SoundFXManager.GetInstance().PlaySound("BeepBeep");
                    }

                    if (!mRoadrunner.animation.IsPlaying("Flee"))
                    {
                        Escape();
                    }
                    break;
                }
        }

        if (mState == RoadrunnerState.RUN || mState == RoadrunnerState.ESCAPE)
        {
            // Restarts Run whenever nothing is playing, as happens after Flee ends.
            if (!mRoadrunner.animation.isPlaying)
            {
                mRoadrunner.animation.Play("Run");
            }

            FollowFreeLanes(aDeltaTime);
        }

        // Runs in every active state, WINTER_WAIT included.
        mRoadrunner.transform.position = new Vector3(mX, 0, mDistance);
        SetVisible(mDistance <= mDissapearDistance);
    }

    #endregion

    /// <summary>
    /// Escape leaves RUN at once, so another attempt needs the lead to drop back to the minimum.
    /// </summary>
    private void GrabAttempt()
    {
        StatsManager.RoadrunnerGrabAttempt();
        GameManager.GetInstance().mCamera.GetComponent<InGameGUI>().ShowRRPointBonus();

        // The almost-catch also spawns the FXAlmostCatch bubble (FX_LIST.FX_BOOM) over the coyote
        if (StatsManager.IsWinterMode())
        {
            GameManager.GetInstance().GetCoyoteManager().PlayCoyoteAlmostCatchWinter();
        }
        else
        {
            GameManager.GetInstance().GetCoyoteManager().PlayCoyoteAlmostCatch();
        }

        SoundFXManager.GetInstance().PlaySound("BeepBeep");
        Escape();
    }

    /// <summary>
    /// Shared by a grab in RUN and by the end of the winter flee.
    /// </summary>
    private void Escape()
    {
        GameManager.GetInstance().GetFXManager().SpawnFXSelfManaged(21, mRoadrunner, new Vector3(0, 0, 0), false);
        SoundFXManager.GetInstance().PlaySound("RoadRunnerSpeedBoost");
        mState = RoadrunnerState.ESCAPE;
    }

    /// <summary>
    /// E.g. base 40 plus an upgrade of 10 gives a top speed of 50 and a pace of 40; in winter, base
    /// 40 with 1000 of attempt distance gives 45 and a pace of 36. Either result is capped by
    /// mSpeed.
    /// </summary>
    private float GetRoadrunnerSpeed()
    {
        GameProperties lProperties = GameManager.GetInstance().GetGameProperties();
        float lTopSpeed;

        // The coyote's top speed without boosts, as RoadManager sets it
        if (StatsManager.IsWinterMode())
        {
            lTopSpeed = lProperties.mBaseMaxSpeed + Mathf.RoundToInt(StatsManager.GetAttemptDistance() / 200);
        }
        else
        {
            lTopSpeed = lProperties.mBaseMaxSpeed + StatsManager.GetMaxSpeedUpgrade();
        }

        return Mathf.Min(lTopSpeed * ROADRUNNER_PACE, mSpeed);
    }

    /// <summary>
    /// Destroyed rows compare equal to null in Unity, so they are dropped along with rows more than
    /// ROW_HALF_LENGTH behind the Road Runner, removing the matching mFreeLanes entry each time.
    /// </summary>
    private void FollowFreeLanes(float aDeltaTime)
    {
        while (mObstaclePoints.Count > 0 &&
            (mObstaclePoints[0] == null || mObstaclePoints[0].transform.position.z < mDistance - ROW_HALF_LENGTH))
        {
            mObstaclePoints.RemoveAt(0);
            mFreeLanes.RemoveAt(0);
        }

        if (mObstaclePoints.Count == 0 || mFreeLanes[0].Count == 0)
        {
            return;
        }

        GameObject lPoint = mObstaclePoints[0];
        float lLaneWidth = lPoint.GetComponent<ObstacleGenerator>().mDistanceBetween;
        // Lane x = row x + lane offset × mDistanceBetween; e.g. a row at x 0 with spacing 3 and
        // free lanes {-1, 1} gives targets -3 and 3, and with mX 2 the loop picks 3.
        float lTargetX = lPoint.transform.position.x + mFreeLanes[0][0] * lLaneWidth;

        for (int i = 1; i < mFreeLanes[0].Count; i++)
        {
            float lLaneX = lPoint.transform.position.x + mFreeLanes[0][i] * lLaneWidth;

            // Strict comparison, so on a tie the lane listed first is kept.
            if (Mathf.Abs(lLaneX - mX) < Mathf.Abs(lTargetX - mX))
            {
                lTargetX = lLaneX;
            }
        }

        // The sideways step is capped at mSpeed per second, so the lane may not be reached before
        // the row.
        mX = Mathf.MoveTowards(mX, lTargetX, mSpeed * aDeltaTime);
    }

    /// <summary>
    /// Calls SetRenderers only on a change, so the per-frame call does nothing when visibility is
    /// unchanged.
    /// </summary>
    private void SetVisible(bool aIsVisible)
    {
        if (mVisible != aIsVisible)
        {
            mVisible = aIsVisible;
            GameManager.GetInstance().SetRenderers(mRoadrunner, aIsVisible);
        }
    }

    #endregion
}
