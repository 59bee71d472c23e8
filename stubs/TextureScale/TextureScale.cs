// Replacement for the community TextureScale helper, written from its callers.
using UnityEngine;

public static class TextureScale
{
	/// <summary>
	/// Resizes the texture in place, each new pixel taking the nearest old one.
	/// </summary>
	public static void Point(Texture2D tex, int newWidth, int newHeight)
	{
		Color[] source = tex.GetPixels();
		int width = tex.width;
		int height = tex.height;
		Color[] scaled = new Color[newWidth * newHeight];
		float ratioX = (float)width / newWidth;
		float ratioY = (float)height / newHeight;
		for (int y = 0; y < newHeight; y++)
		{
			int sourceRow = (int)(ratioY * y) * width;
			int row = y * newWidth;
			for (int x = 0; x < newWidth; x++)
			{
				scaled[row + x] = source[sourceRow + (int)(ratioX * x)];
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(scaled);
		tex.Apply();
	}
}
