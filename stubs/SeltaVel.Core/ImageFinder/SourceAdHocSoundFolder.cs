// Replacement for the framework's SourceAdHocSoundFolder (the sound files of a folder, found by "#" and their name), written from its callers.
using System.IO;
using UnityEngine;

namespace SeltaVel.Core.ImageFinder
{
	public class SourceAdHocSoundFolder : SourceAdHocFolder<ISound>, ISoundSource
	{
		public SourceAdHocSoundFolder(string folder, bool createFolder = true) : base(folder, createFolder, ".wav", ".ogg", ".mp3")
		{
		}

		protected override ISound Load(string hash, string path)
		{
			// The engine stand-in decodes no audio: the clip is a silent one named after the file.
			return new FolderSound(hash, AudioClip.Create(Path.GetFileNameWithoutExtension(path), 0, 1, 44100, false));
		}
	}
}
