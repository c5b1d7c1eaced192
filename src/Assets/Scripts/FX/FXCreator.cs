/*
 * Holds inspector settings for spawning a set of effect objects with offsets, spawn times, forces
 * and gravity, plus private velocity, timing and spawn-tracking state; it has no methods.
 */
using UnityEngine;

public class FXCreator : MonoBehaviour
{
    public float mGravity;
    public float mFriction;
    public float mLifetime;
    public bool mLoop;
    public float mScaleFactor;

    public GameObject[] mFXs;
    public Vector3[] mFXPositionOffset;

    public float[] mTimeToSpawn;
    public Vector3[] mForce;
    public bool[] mAffectedByGravity;
    public bool[] mConstantForce;

    private Vector3[] mVelocity;
    private Vector3 mGravityVector;
    private float mInternalTime;
    private bool mEnable;

    private GameObject[] mSpawnedFXs;
    private bool[] mSpawnedAlready;
}
