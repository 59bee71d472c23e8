// Replacement for the framework's container of build guides, written from its callers.
namespace SeltaVel.Modding.Types.BuildGuides
{
	/// <summary>
	/// The build guides the mods add, and the capturer that records a new one.
	/// </summary>
	public class BuildGuideContainer : DefinitionContainer<BuildGuideDefinition>
	{
		public BuildGuideContainer(string directoryWithTrailingSlash)
			: base(directoryWithTrailingSlash, "Build Guides", ".buildguide")
		{
		}

		public GuideCapture Capturer { get; } = new GuideCapture();
	}
}
