using System;
using System.Collections.Generic;
using System.Linq;
using SeltaVel.Core.FilesAndFolders;

namespace Assets.Scripts.Persistence
{
    /// <summary>
    /// A folder that exists only in memory: its subfolders are the sources it was given (in that
    /// order) and it holds no files of its own. It has no path; a file or folder named in it is
    /// found in the source that holds it.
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

        /// <summary>
        /// The file of that name in the source that holds it. A name that starts with a combined
        /// source's name (as a pick in the tree view, "Built In/Guides/ship") is resolved in that
        /// source; another name in the first source that holds such a file, or else the first source.
        /// </summary>
        public IFileSource CreateFile(string name, string extension)
        {
            IFolderSource named = NamedSource(ref name);
            if (named != null)
            {
                return named.CreateFile(name, extension);
            }
            List<IFileSource> files = _sources.Select(s => s.CreateFile(name, extension)).Where(f => f != null).ToList();
            return files.FirstOrDefault(f => f.Exists) ?? files.FirstOrDefault();
        }

        /// <summary>
        /// A folder in the combined source its name starts with, or null when it names none.
        /// </summary>
        public IFolderSource CreateFolder(string name)
        {
            IFolderSource named = NamedSource(ref name);
            return named == null ? null : named.CreateFolder(name);
        }

        /// <summary>
        /// The combined source named by the first part of a path, which is then cut from the path.
        /// </summary>
        private IFolderSource NamedSource(ref string path)
        {
            int slash = path.IndexOfAny(new[] { '/', '\\' });
            IFolderSource source = slash < 0 ? null : GetFolder(path.Substring(0, slash));
            if (source != null)
            {
                path = path.Substring(slash + 1);
            }
            return source;
        }

        public bool EnsureExists()
        {
            return true;
        }
    }
}
