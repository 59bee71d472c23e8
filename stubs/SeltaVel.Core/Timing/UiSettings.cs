// Replacement for the framework's UiSettings (the user interface settings passed when they are redefined), written from its callers.
namespace SeltaVel.Core.Timing
{
	public class UiSettings
	{
		public int FontSize { get; set; } = 14;
	}
}
