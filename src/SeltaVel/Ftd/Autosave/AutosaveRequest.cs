/*
 * Pairs a construct with the name and folder name to use when autosaving it; all three values are
 * fixed at construction.
 */
namespace SeltaVel.Ftd.Autosave
{
    public class AutosaveRequest
    {
        public readonly MainConstruct MainConstruct;

        public string FolderName { get; }

        public readonly string Name;

        public AutosaveRequest(MainConstruct mainConstruct, string name, string folderName)
        {
            FolderName = folderName;
            MainConstruct = mainConstruct;
            Name = name;
        }
    }
}
