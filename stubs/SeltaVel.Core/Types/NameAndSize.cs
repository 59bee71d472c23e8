// Replacement for the framework's NameAndSize (a file's name and its size in bytes), written from its callers.
namespace SeltaVel.Core.Types
{
	public class NameAndSize
	{
		public string Name;

		public int Size;

		public override string ToString()
		{
			return Name + " (" + Size + " bytes)";
		}
	}
}
