using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.FilesAndFolders;

namespace Assets.Scripts.Persistence
{
    /// <summary>
    /// A folder that exists only in memory: its subfolders are the sources it was given (in that
    /// order) and it holds no files of its own. It has no path and nothing can be created in it.
    /// </summary>
    public class VirtualFolderSource : IFolderSource
    {
        private readonly List<IFolderSource> _sources;

        public VirtualFolderSource(params IFolderSource[] sources)
        {
            _sources = new List<IFolderSource>(sources);
            Name = "Virtual";
        }

        public string Name { get; set; }

        public bool Exists => true;

        /// <summary>
        /// Made from the keys of the combined sources, so the same combination gives the same key.
        /// </summary>
        public string CacheKey => string.Join("|", _sources.Select(s => s.CacheKey));

        /// <summary>
        /// The latest change among the combined sources.
        /// </summary>
        public DateTime LastModified => _sources.Count == 0 ? DateTime.MinValue : _sources.Max(s => s.LastModified);

        public bool IsReadOnly => true;

        public string FullName => throw new InvalidOperationException("Virtual folders don't have paths.");

        public IEnumerable<IFileSource> GetFiles(string pattern)
        {
            return new List<IFileSource>();
        }

        public IEnumerable<IFolderSource> GetFolders()
        {
            return _sources;
        }

        /// <summary>
        /// The combined source shown under that name, or null when there is none.
        /// </summary>
        public IFolderSource GetFolder(string name)
        {
            return _sources.FirstOrDefault(s => s.Name == name);
        }

        public IFileSource CreateFile(string name, string extension) => null;

        public IFolderSource CreateFolder(string name) => null;

        public bool EnsureExists()
        {
            return true;
        }
    }
}
