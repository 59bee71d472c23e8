/*
 * Empty base for entries stored in a GameOutput's output list.
 */
namespace SeltaVel.Boot.OutputLogs
{
	public abstract class AbstractGameOutput : IGameOutput
	{
	}
}
