/*
 * Hands its inspector-assigned digit textures and bearings to NumberWriter at scene start; only
 * the first such call takes effect.
 */
using UnityEngine;

public class NumberWriterHolder : MonoBehaviour
{
	public Texture[] mSmallNumbers;
	public Texture[] mBigNumbers;

	public float[] mNumbersBearingBig;
	public float[] mNumbersBearingSmall;

	void Start()
	{
		NumberWriter.SetNumberWriter(mBigNumbers,mSmallNumbers,mNumbersBearingBig,mNumbersBearingSmall);
	}
}
