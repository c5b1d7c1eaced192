/*
 * Draws numbers from per-digit textures with per-digit side bearings, or only measures their
 * width. One shared instance reads static arrays that SetNumberWriter stores once. Both Write
 * methods need those arrays set, each holding an entry for every digit 0–9.
 */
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

	/// <summary>
	/// Only the first call stores the arrays; later calls are ignored.
	/// </summary>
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
		float lWidth = 0.0f;
		for (int i = 0; i < aNumber.Length; i++)
		{
			// Subtracting 48, the character code of '0', gives the digit; any other character is
			// logged and drawn as 0.
			int lDigit = System.Convert.ToInt32(aNumber[i]) - 48;
			if (lDigit > 9 || lDigit < 0)
			{
				Debug.Log("A problem in trying to write a number with WriteNumbersBig func");
				lDigit = 0;
			}
			if (aDraw)
			{
				// Each 32-pixel glyph is drawn left of the pen by its bearing, and the pen
				// advances 32 minus twice the bearing; a bearing of 4 gives 24. The summed width
				// is returned whether or not aDraw is set.
				Rect lRect = new Rect(position.x - mNumbersBearingBig[lDigit], position.y, 32, 32);
				GUI.DrawTexture(lRect, mBigNumbers[lDigit]);
			}
			position.x += 32 - mNumbersBearingBig[lDigit]*2;
			lWidth += 32 - mNumbersBearingBig[lDigit] * 2;
		}

		return lWidth;
	}

	public float WriteNumbersSmall(Vector2 aPosition, string aNumber, bool aDraw)
	{
		Vector2 position = aPosition;
		float lWidth = 0.0f;
		for (int i = 0; i < aNumber.Length; i++)
		{
			int lDigit = System.Convert.ToInt32(aNumber[i]) - 48;
			if (lDigit > 9 || lDigit < 0)
			{
				Debug.Log("A problem in trying to write a number with WriteNumbersSmall func");
				lDigit = 0;
			}
			if (aDraw)
			{
				// Same layout as WriteNumbersBig, with 16-pixel glyphs and the small bearings.
				Rect lRect = new Rect(position.x - mNumbersBearingSmall[lDigit], position.y, 16, 16);
				GUI.DrawTexture(lRect, mSmallNumbers[lDigit]);
			}
			position.x += 16- mNumbersBearingSmall[lDigit] * 2;
			lWidth += 16 - mNumbersBearingSmall[lDigit] * 2;
		}

		return lWidth;
	}
}
