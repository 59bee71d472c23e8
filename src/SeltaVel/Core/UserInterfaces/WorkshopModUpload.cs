/*
 * Upload job for a mod: copies the mod file into the permanent workshop temp folder and uses the
 * outgoing image as the preview.
 */
using System;
using SeltaVel.Boot;
using SeltaVel.Core.FilesAndFolders;

namespace SeltaVel.Core.UserInterfaces
{
	public class WorkshopModUpload : BaseUpload<ModFileChecker>
	{
		protected override void CopyDir()
		{
			this.Outgoing.ModFile.CopyTo(Constants.Get.PermanentPaths.WorkshopTempDir().ToString());
		}
		protected override string PreviewFilePath
		{
			get
			{
				return this.Outgoing.ImagePath;
			}
		}
	}
}
