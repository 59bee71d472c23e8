// Replacement for the framework's SourceAdHocImageFolder (the image files of a folder, found by "#" and their name), written from its callers.
using System.IO;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
	public class SourceAdHocImageFolder : SourceAdHocFolder<IImage>, IImageSource
	{
		public SourceAdHocImageFolder(string folder, bool createFolder = true) : base(folder, createFolder, ".png", ".jpg", ".jpeg")
		{
		}

		protected override IImage Load(string hash, string path)
		{
			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(File.ReadAllBytes(path));
			texture.name = Path.GetFileNameWithoutExtension(path);
			return new FolderImage(hash, texture);
		}
	}
}
