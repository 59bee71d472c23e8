// Replacement for the framework's mod texture source, written from its callers.
using System.IO;
using UnityEngine;

namespace SeltaVel.Modding
{
	/// <summary>
	/// The picture file a texture definition names. Pictures are not decoded here: a file that is
	/// there gives a blank placeholder texture, a missing one gives none.
	/// </summary>
	public class ModTexture
	{
		private Texture2D _texture;

		public ModTexture(string filePath)
		{
			FilePath = filePath;
		}

		public string FilePath { get; private set; }

		public Texture2D GetTexture()
		{
			if (_texture == null && FilePath != null && File.Exists(FilePath))
			{
				_texture = new Texture2D(2, 2);
			}
			return _texture;
		}
	}
}
