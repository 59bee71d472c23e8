using System.Collections.Generic;
using Assets.Scripts.Persistence;
using SeltaVel.Ftd.Steam.UIs.Vehicles.Create.Screenshots;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;

namespace SeltaVel.Ftd.Steam.UIs.Vehicles.Create.New.Specific
{
	/// <summary>
	/// What is sent to the workshop for a new blueprint item: the blueprint file, the cloud file
	/// name it is written under, title, description, tags and the preview screenshot.
	/// </summary>
	public class WorkshopSubmission
	{
		public static ILocFile _locFile = Loc.GetFile("Modding_Vehicles_WorkshopSubmission");

		private BlueprintFile _file;

		/// <summary>
		/// Setting the file also takes its name as the cloud file name and the title; both can be
		/// edited afterwards.
		/// </summary>
		public BlueprintFile File
		{
			get => _file;
			set
			{
				_file = value;
				FileName = value?.Name ?? "";
				Title = FileName;
			}
		}

		public string FileName { get; set; } = "";

		public string Title { get; set; } = "";

		public string Description { get; set; } = "";

		public List<string> TagsList { get; set; } = new List<string>();

		public Screenshot Screenshot { get; set; }

		/// <summary>
		/// The preview image is stored next to the data file, under the data file's name plus
		/// "_preview.png".
		/// </summary>
		public string PreviewFileName => FileName + "_preview.png";

		/// <summary>
		/// The tags joined by commas, for display.
		/// </summary>
		public string GetTags()
		{
			return string.Join(",", TagsList);
		}

		public byte[] GetImageAsBytes()
		{
			return Screenshot.GetImageAsBytes();
		}

		public byte[] GetBlueprintAsBytes()
		{
			return File.GetBlueprintAsBytes();
		}

		/// <summary>
		/// The first thing missing for a publish, or null when the submission is complete.
		/// </summary>
		public string GetErrorString()
		{
			if (File == null)
			{
				return _locFile.Get("Return_NoBlueprint", "No blueprint chosen");
			}
			if (string.IsNullOrWhiteSpace(FileName))
			{
				return _locFile.Get("Return_NoFilename", "Enter a file name");
			}
			if (string.IsNullOrWhiteSpace(Title))
			{
				return _locFile.Get("Return_NoTitle", "Enter a title");
			}
			if (Screenshot?.Image == null)
			{
				return _locFile.Get("Return_NoPreviewImage", "Pick a preview image");
			}
			return null;
		}
	}
}
