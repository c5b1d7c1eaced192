using UnityEngine;

public class NumberWriter
{
	private static NumberWriter mInstance;
	private static bool mInitialized;

	private static Texture[] mSmallNumbers;
	private static Texture[] mBigNumbers;

	private static float[] mNumbersBearingBig;
	private static float[] mNumbersBearingSmall;

	private NumberWriter() { }

	public static void SetNumberWriter(Texture[] aBigNumbers, Texture[] aSmallNumbers,float[] aBigNumbersBearing,float[] aSmallNumbersBearing)
	{
		if (!mInitialized)
		{
			mInitialized = true;
			mSmallNumbers = aSmallNumbers;
			mBigNumbers = aBigNumbers;
			mNumbersBearingBig = aBigNumbersBearing;
			mNumbersBearingSmall = aSmallNumbersBearing;
		}
	}

	public static NumberWriter GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new NumberWriter();
		}
		return mInstance;
	}

	public float WriteNumbersBig(Vector2 aPosition, string aNumber, bool aDraw)
	{
		Vector2 position = aPosition;
		float scale = 0.0f;
		for (int i = 0; i < aNumber.Length; i++)
		{
			int num = System.Convert.ToInt32(aNumber[i]) - 48;
			if (num > 9 || num < 0)
			{
				Debug.Log("A problem in trying to write a number with WriteNumbersBig func");
				num = 0;
			}
			if (aDraw)
			{
				Rect lRect = new Rect(position.x - mNumbersBearingBig[num], position.y, 32, 32);
				GUI.DrawTexture(lRect, mBigNumbers[num]);
			}
			position.x += 32 - mNumbersBearingBig[num]*2;
			scale += 32 - mNumbersBearingBig[num] * 2;
		}

		return scale;
	}

	public float WriteNumbersSmall(Vector2 aPosition, string aNumber, bool aDraw)
	{
		Vector2 position = aPosition;
		float scale = 0.0f;
		for (int i = 0; i < aNumber.Length; i++)
		{
			int num = System.Convert.ToInt32(aNumber[i]) - 48;
			if (num > 9 || num < 0)
			{
				Debug.Log("A problem in trying to write a number with WriteNumbersSmall func");
				num = 0;
			}
			if (aDraw)
			{
				Rect lRect = new Rect(position.x - mNumbersBearingSmall[num], position.y, 16, 16);
				GUI.DrawTexture(lRect, mSmallNumbers[num]);
			}
			position.x += 16- mNumbersBearingSmall[num] * 2;
			scale += 16 - mNumbersBearingSmall[num] * 2;
		}

		return scale;
	}
}
