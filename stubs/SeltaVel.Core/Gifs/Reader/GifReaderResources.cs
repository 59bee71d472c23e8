// Replacement for the framework's GifReaderResources (an animation whose frames are the textures in a resource folder), written from its callers.
using System;
using System.Linq;
using UnityEngine;

namespace SeltaVel.Core.Gifs.Reader
{
	public class GifReaderResources : IGifReader
	{
		/// <summary>Seconds each frame is shown.</summary>
		public const float SecondsPerFrame = 0.1f;

		readonly string _path;
		Texture2D[] _frames;
		float _time;

		public GifReaderResources(string path)
		{
			_path = path;
		}

		public bool IsTheSame(string identifier)
		{
			return string.Equals(_path, identifier, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The frames are loaded (in name order) the first time one is asked for.</summary>
		public Texture2D NextImage(float deltaTime)
		{
			if (_frames == null)
			{
				_frames = Resources.LoadAll<Texture2D>(_path).OrderBy(frame => frame.name, StringComparer.Ordinal).ToArray();
			}
			if (_frames.Length == 0)
			{
				return null;
			}
			_time += deltaTime;
			int frame = (int)(_time / SecondsPerFrame) % _frames.Length;
			return _frames[frame];
		}

		public void FinishedWith()
		{
			_frames = null;
			_time = 0f;
		}
	}
}
