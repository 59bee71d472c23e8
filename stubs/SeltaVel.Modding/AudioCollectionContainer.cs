// Replacement for the framework's container of audio collections, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Core.Id;

namespace SeltaVel.Modding
{
	/// <summary>
	/// The audio collections the mods add. A random sound of a named collection is picked from the
	/// sounds that the clip container holds.
	/// </summary>
	public class AudioCollectionContainer : DefinitionContainer<AudioCollectionDefinition>
	{
		private readonly Random _random = new Random();
		private readonly AbstractContainer<AudioClipDefinition> _clips;

		public AudioCollectionContainer(string directoryWithTrailingSlash, AbstractContainer<AudioClipDefinition> clips)
			: base(directoryWithTrailingSlash, "Audio Collections", ".audiocollection")
		{
			_clips = clips;
		}

		public AudioClipDefinition GetRandomClipByCollectionName(string collectionName)
		{
			bool found;
			AudioCollectionDefinition collection = Find(collectionName, out found);
			if (!found || _clips == null)
			{
				return null;
			}
			List<AudioClipDefinition> clips = new List<AudioClipDefinition>();
			foreach (ReferenceToComponentId reference in collection.Clips)
			{
				bool clipFound;
				AudioClipDefinition clip = _clips.Find(reference, out clipFound);
				if (clipFound)
				{
					clips.Add(clip);
				}
			}
			if (clips.Count == 0)
			{
				return null;
			}
			lock (_random)
			{
				return clips[_random.Next(clips.Count)];
			}
		}
	}
}
