// Replacement for the framework's BuildGuideDefinition, written from its callers.
using System.Collections.Generic;
using SeltaVel.Localisation.Widgets;

namespace SeltaVel.Modding.Types.BuildGuides
{
	/// <summary>
	/// A build guide a mod adds: its name, its stages and the voice-over that goes with them.
	/// </summary>
	public class BuildGuideDefinition : ModComponentAbstract
	{
		public LocalStringScraped DisplayName { get; set; } = new LocalStringScraped("");

		public List<GuideElement> GuideStages { get; set; } = new List<GuideElement>();

		public string VoiceOverLocation { get; set; } = "";
	}
}
