using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.ImageFinder;
using UnityEngine;

/// <summary>
/// The game's own images, shipped in the engine's Resources under "Imagery", found by "#" and their
/// lower-case name (as the images of the player's imagery folder are). They are read the first time
/// any is asked for.
/// </summary>
public class ResourcesImagesFtd : IImageSource
{
	private const string Folder = "Imagery";

	private Dictionary<string, IImage> _images;

	private readonly object _lock = new object();

	public string Key => "Resources/" + Folder;

	public bool Find(string hash, out IImage asset)
	{
		return Images().TryGetValue(hash, out asset);
	}

	public List<IImage> GetAll()
	{
		return Images().Values.ToList();
	}

	private Dictionary<string, IImage> Images()
	{
		lock (_lock)
		{
			if (_images == null)
			{
				_images = new Dictionary<string, IImage>();
				foreach (Texture2D texture in Resources.LoadAll<Texture2D>(Folder))
				{
					string hash = "#" + texture.name.ToLowerInvariant();
					_images[hash] = new FolderImage(hash, texture);
				}
			}
			return _images;
		}
	}
}
