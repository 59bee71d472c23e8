// Stand-in for the engine's ScreenCapture, written from its callers: nothing is drawn, so a capture is a blank picture of the screen's size.
using System;

namespace UnityEngine
{
	public static class ScreenCapture
	{
		public static Texture2D CaptureScreenshotAsTexture() { return new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false); }
		public static Texture2D CaptureScreenshotAsTexture(int superSize) { return CaptureScreenshotAsTexture(); }
		public static void CaptureScreenshot(string filename) { System.IO.File.WriteAllBytes(filename, CaptureScreenshotAsTexture().EncodeToPNG()); }
		public static void CaptureScreenshot(string filename, int superSize) { CaptureScreenshot(filename); }
	}
}
