// Replacement for the framework's IHasFileSource, written from its callers.
namespace SeltaVel.Core.FilesAndFolders
{
	/// <summary>Something kept in a file source.</summary>
	public interface IHasFileSource
	{
		IFileSource FileSource { get; }
	}
}
