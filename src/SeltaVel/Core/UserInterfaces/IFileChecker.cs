/*
 * Contract for checking a folder set by SetFolderPath: whether it exists, and whether an image
 * exists and where.
 */
namespace SeltaVel.Core.UserInterfaces
{
    public interface IFileChecker
    {
        bool ImageExists { get; }

        string ImagePath { get; }

        bool FolderExists { get; }

        void SetFolderPath(string path);
    }
}
