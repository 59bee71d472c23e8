// Replacement for the framework's ChannelPath (the group a registered channel is listed under), written from its callers.
namespace SeltaVel.Core.IoC.CrossLanguageUsage
{
	public enum ChannelPath
	{
		GameInfo
	}
}
