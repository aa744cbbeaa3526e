using System.Collections.Generic;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>Виртуальные файлы и директории.</summary>
    internal sealed class Folder
    {
        private readonly List<Folder> children;

        /// <summary>Создает новый экземпляр объекта описание виртуальной папки.</summary>
        /// <param name="sourcePart">Iso образ.</param>
        /// <param name="virtualDirectory">Родительская виртуальная папка.</param>
        public Folder(SourcePart sourcePart, VirtualDirectory virtualDirectory)
        {
            SourcePart = sourcePart;
            VirtualDirectory = virtualDirectory;
            children = new List<Folder>();
            // The constructor registers the folder with its VirtualDirectory, so creating a Folder
            // has that side effect and a null directory throws.
            VirtualDirectory.AddFolder(this);
        }

        /// <summary>Iso образ.</summary>
        public SourcePart SourcePart { get; }

        /// <summary>Родительская виртуальная папка.</summary>
        public VirtualDirectory VirtualDirectory { get; }

        /// <summary>Дочерние папки.</summary>
        public IReadOnlyCollection<Folder> Children
        {
            // A read-only wrapper over the live list, so later AddChild calls show through it.
            get { return children.AsReadOnly(); }
        }

        /// <summary>Добавляет дочернюю папку.</summary>
        /// <param name="folder">Дочерняя папка.</param>
        public void AddChild(Folder folder)
        {
            // Nothing prevents duplicates or cycles, and the child's VirtualDirectory is not
            // changed.
            children.Add(folder);
        }
    }
}
