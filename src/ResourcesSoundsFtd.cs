using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.ImageFinder;
using UnityEngine;

/// <summary>
/// The game's own sounds, shipped in the engine's Resources under "Sounds", found by "#" and their
/// lower-case name (as the sounds of the player's sound folder are). They are read the first time
/// any is asked for.
/// </summary>
public class ResourcesSoundsFtd : ISoundSource
{
	private const string Folder = "Sounds";

	private Dictionary<string, ISound> _sounds;

	private readonly object _lock = new object();

	public string Key => "Resources/" + Folder;

	public bool Find(string hash, out ISound asset)
	{
		return Sounds().TryGetValue(hash, out asset);
	}

	public List<ISound> GetAll()
	{
		return Sounds().Values.ToList();
	}

	private Dictionary<string, ISound> Sounds()
	{
		lock (_lock)
		{
			if (_sounds == null)
			{
				_sounds = new Dictionary<string, ISound>();
				foreach (AudioClip clip in Resources.LoadAll<AudioClip>(Folder))
				{
					string hash = "#" + clip.name.ToLowerInvariant();
					_sounds[hash] = new FolderSound(hash, clip);
				}
			}
			return _sounds;
		}
	}
}
