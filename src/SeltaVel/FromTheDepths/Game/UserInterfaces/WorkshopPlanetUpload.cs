/*
 * Prepares a planet from the Outgoing checker for workshop upload. It copies the planet file to
 * the workshop temp directory, uses its preview image, and on submit sends it only if the folder
 * exists.
 */
using SeltaVel.Core.Constants;
using SeltaVel.Core.UserInterfaces;
using System.IO;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	public class WorkshopPlanetUpload : BaseUpload<PlanetFileChecker>
	{
		protected override void OnSubmit()
		{
			if (base.Outgoing.FolderExists)
			{
				new LocalFileSender(base.Outgoing.PlanetAndHeader, true);
			}
		}
		protected override void CopyDir()
		{
			base.Outgoing.PlanetAndHeader.File.CopyTo(((ImportantPaths)Get.ProfilePaths).WorkshopTempDir().ToString());
		}
		protected override string PreviewFilePath
		{
			get
			{
				return base.Outgoing.PlanetAndHeader.File.PreviewFilePath;
			}
		}
	}
}
