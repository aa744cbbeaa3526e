/*
 * Models one node of the virtual directory tree built from package sources. Child directories and
 * files are kept in sorted lists keyed by name through PathStringComparer, and the node also keeps
 * a list of the source folders mapped into it. A child whose name is already present is ignored,
 * so callers must reuse the existing node to merge several sources. VirtualDirectorySpecialData
 * holds extra per-directory data: its two lists start empty and StructureScopeContext starts as
 * null.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion

namespace LanneTra.Configuration.Inventory {
    internal sealed class VirtualDirectory {
        private readonly SortedList<string, VirtualDirectory> childrenDirectories;
        private readonly SortedList<string, VirtualFile> childrenFiles;
        private readonly List<Folder> sourceFolders;

        public VirtualDirectory(string rootRelativePath) {
            if (String.IsNullOrWhiteSpace(rootRelativePath))
                throw new ArgumentNullException("rootRelativePath");

            RootRelativePath = PathUtility.EnsureDirectorySeparatorCharAtTheEnd(rootRelativePath);

            // Name is taken from the argument as passed, not from the adjusted RootRelativePath.
            // For example, "./a/b" gives the Name "b".
            Name = new DirectoryInfo(rootRelativePath).Name;

            childrenDirectories =
                new SortedList<string, VirtualDirectory>(PathStringComparer.DefaultComparer);
            childrenFiles = new SortedList<string, VirtualFile>(PathStringComparer.DefaultComparer);
            sourceFolders = new List<Folder>();

            SpecialData = new VirtualDirectorySpecialData();
        }

        public string RootRelativePath { get; }
        public string Name { get; }

        /// <summary>
        /// SortedList.Values is a live, read-only view: it reflects later AddChild calls, and
        /// trying to modify it throws NotSupportedException.
        /// </summary>
        public IList<VirtualDirectory> ChildrenDirectories => childrenDirectories.Values;

        public IList<VirtualFile> ChildrenFiles => childrenFiles.Values;

        /// <summary>
        /// Папки источников, находящиеся внутри текущей директории
        /// </summary>
        public IList<Folder> SourceFolders => sourceFolders.AsReadOnly();

        public void AddChild(VirtualDirectory childDirectory) {
            // The name check prevents SortedList.Add from throwing on an existing key. A second
            // directory with the same name is silently dropped and the first one stays in the
            // tree.
            if (childrenDirectories.All(x =>
                !PathStringComparer.DefaultComparer.Equals(x.Key, childDirectory.Name))) {
                childrenDirectories.Add(childDirectory.Name, childDirectory);
            }
        }

        public void AddChild(VirtualFile childFile) {
            // Files follow the same rule: if two files with the same name are added here, only the
            // first one is kept.
            if (childrenFiles.All(x => !PathStringComparer.DefaultComparer.Equals(x.Key, childFile.Name))) {
                childrenFiles.Add(childFile.Name, childFile);
            }
        }

        /// <summary>
        /// Добавляет папку источника в текущую коллекцию исходных папок.
        /// </summary>
        /// <param name="sourceFolder">Папка источника, добавляемая в коллекцию исходных папок.</param>
        public void AddFolder(Folder sourceFolder) {
            // Unlike AddChild, there is no duplicate check, so the same folder can be listed more
            // than once.
            this.sourceFolders.Add(sourceFolder);
        }

        public VirtualDirectorySpecialData SpecialData { get; }
    }

    internal sealed class VirtualDirectorySpecialData {
        public List<BlockInventory> BlockInventories { get; set; }
        public List<VirtualFile> TemplateFiles { get; set; }
        public StructureScopeContext StructureScopeContext { get; set; }

        public VirtualDirectorySpecialData() {
            BlockInventories = new List<BlockInventory>();
            TemplateFiles = new List<VirtualFile>();
        }
    }
}
