/*
 * Gathers image files from the profile screenshot folder into Screenshot objects, newest first,
 * and tracks which one the user picks. SelectMe records the choice and forwards it through the
 * callback given at construction. Deactivated then destroys the textures of every other
 * screenshot, so only the selected one keeps its image.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots;

public class ScreenshotSelector
{
	private Screenshot _selected;

	public Action<Screenshot> FnSetScreenshot { get; }

	public List<Screenshot> Screenshots { get; } = new List<Screenshot>();

	public ScreenshotSelector(Action<Screenshot> fnSetScreenshot)
	{
		FnSetScreenshot = fnSetScreenshot;
		GetScreenshotFiles();
	}

	public void LoadInScreenshot(Screenshot screenshot)
	{
		screenshot.LoadImage();
	}

	/// <summary>
	/// Adds to Screenshots without clearing it first.
	/// </summary>
	public void GetScreenshotFiles()
	{
		string path = SeltaVel.Core.Constants.Get.ProfilePaths.ScreenshotDir().ToString();
		string[] files = Directory.GetFiles(path);
		foreach (string filePath in files)
		{
			bool isImage = false;
			// The extension match is case-sensitive, so ".JPG" or ".PNG" files are skipped.
			switch (Path.GetExtension(filePath))
			{
			case ".jpg":
			case ".jpeg":
			case ".png":
				isImage = true;
				break;
			}
			if (isImage)
			{
				Screenshots.Add(new Screenshot(filePath));
			}
		}
		if (Screenshots.Count > 1)
		{
			// Negating CompareTo reverses the order, putting the latest CreationTime first.
			Screenshots.Sort((Screenshot x, Screenshot y) => -x.CreationTime.CompareTo(y.CreationTime));
		}
	}

	public void SelectMe(Screenshot screenshot)
	{
		_selected = screenshot;
		FnSetScreenshot(screenshot);
	}

	public void Deactivated()
	{
		foreach (Screenshot screenshot in Screenshots)
		{
			if (screenshot != _selected)
			{
				screenshot.DeleteImage();
			}
		}
	}
}
