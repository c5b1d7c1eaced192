// Stand-in for Unity's UnityEngine (not the real engine): Texture, Texture2D (placeholder art, pixels kept in memory).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 64;
		public int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		Color[] mPixels;

		public Texture2D(int aWidth, int aHeight)
		{
			width = aWidth;
			height = aHeight;
			mPixels = new Color[aWidth * aHeight];
		}

		// the host may change width/height after creation: keep the pixel array in step
		Color[] Pixels()
		{
			if (mPixels.Length != width * height)
			{
				mPixels = new Color[width * height];
			}
			return mPixels;
		}

		public void SetPixel(int aX, int aY, Color aColor) { Pixels()[aY * width + aX] = aColor; }

		public void SetPixels(int aX, int aY, int aWidth, int aHeight, Color[] aColors)
		{
			Color[] lPixels = Pixels();
			for (int j = 0; j < aHeight; j++)
				for (int i = 0; i < aWidth; i++)
					lPixels[(aY + j) * width + aX + i] = aColors[j * aWidth + i];
		}

		public Color[] GetPixels(int aX, int aY, int aWidth, int aHeight)
		{
			Color[] lPixels = Pixels();
			Color[] lResult = new Color[aWidth * aHeight];
			for (int j = 0; j < aHeight; j++)
				for (int i = 0; i < aWidth; i++)
					lResult[j * aWidth + i] = lPixels[(aY + j) * width + aX + i];
			return lResult;
		}

		// nothing is drawn: no upload to make
		public void Apply() { }
	}
}
