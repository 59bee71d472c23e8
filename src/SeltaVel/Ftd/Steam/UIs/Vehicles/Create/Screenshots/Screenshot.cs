/*
 * Wraps one screenshot file with a creation time and a texture that is loaded on demand. The
 * constructor takes the time from the file name when it matches ScreenshotTaker's date format,
 * otherwise from the file system, otherwise the current time. LoadImage reads the texture only
 * when none is held.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots;

public class Screenshot
{
	public string FilenameNoExtension;

	public DateTime CreationTime;

	private Texture2D image;

	public string Path { get; }

	public Texture2D Image
	{
		get
		{
			return image;
		}
		set
		{
			image = value;
		}
	}

	/// <summary>
	/// True while a texture is held, even if the file has since been removed.
	/// </summary>
	public bool Exists => Image != null || File.Exists(Path);

	public Screenshot(string path)
	{
		Path = path;
		FilenameNoExtension = System.IO.Path.GetFileNameWithoutExtension(path);
		bool parsedFromName = false;
		try
		{
			if (DateTime.TryParseExact(FilenameNoExtension, ScreenshotTaker.ScreenshotDateFormatCode, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var result))
			{
				parsedFromName = true;
				CreationTime = result;
			}
		}
		catch
		{
		}
		if (!parsedFromName)
		{
			try
			{
				CreationTime = new FileInfo(Path).CreationTime;
			}
			catch
			{
				CreationTime = DateTime.Now;
			}
		}
	}

	public void DeleteImage()
	{
		if (Image != null)
		{
			UnityEngine.Object.Destroy(Image);
		}
	}

	public void LoadImage()
	{
		if (!(Image != null) && File.Exists(Path))
		{
			image = ES2.LoadImage(Path);
		}
	}

	public byte[] GetImageAsBytes()
	{
		// Needs a loaded texture first; the output is JPEG whatever format the file was in.
		byte[] result = image.EncodeToJPG();
		return result;
	}
}
