// Replacement for the framework's ExtraInfoArrayWritePackage (the writing side of a block's extra saved numbers; blocks now save through their variables, so nothing writes to it), written from its callers.
namespace SeltaVel.Core.Serialisation.AsDouble
{
	public class ExtraInfoArrayWritePackage
	{
	}
}
