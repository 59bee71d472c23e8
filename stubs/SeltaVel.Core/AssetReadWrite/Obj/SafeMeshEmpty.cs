// Replacement for the framework's SafeMeshEmpty (a safe mesh with nothing in it), written from its callers.
namespace SeltaVel.Core.AssetReadWrite.Obj
{
	public class SafeMeshEmpty : SafeMeshAbstract
	{
	}
}
