/*
 * Holds spawn settings (type, scale, rotation and offset ranges) as public fields, with no logic.
 */
using UnityEngine;

public class EnvironmentSpawner : MonoBehaviour {

	public int		mType;
	public Vector2	mScaleFactorRange;
	public float	mRandom;
	public Vector2	mRotationYRange;
	public Vector3	mOffsetMinRange;
	public Vector3	mOffsetMaxRange;
}
