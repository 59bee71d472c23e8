// Replacement for the framework's TextureDefinition, written from its callers.
using System.IO;
using Newtonsoft.Json;

namespace SeltaVel.Modding
{
	/// <summary>
	/// A picture a mod adds (an inventory icon, for example): the file in the mod's folder.
	/// </summary>
	public class TextureDefinition : ModComponentAbstract
	{
		private ModTexture _texture;

		public string FileName { get; set; } = "";

		[JsonIgnore]
		public ModTexture Texture
		{
			get
			{
				if (_texture == null)
				{
					string path = string.IsNullOrEmpty(FileName) || ModDirectoryWithSlash == null ? null : Path.Combine(ModDirectoryWithSlash, FileName);
					_texture = new ModTexture(path);
				}
				return _texture;
			}
		}
	}
}
