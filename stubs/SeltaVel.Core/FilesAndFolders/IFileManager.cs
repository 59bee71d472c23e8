// Replacement for the framework's IFileManager, written from its callers.
namespace SeltaVel.Core.FilesAndFolders
{
	/// <summary>Saves items of type T, each as a file named from its key, in the form TModel.</summary>
	public interface IFileManager<TKey, T, TModel>
	{
		void Save(TKey key, T item);
	}
}
