using System;
using System.IO;

namespace LanneTra.Configuration.Inventory;

/// <summary>
/// Представляет объект файловой системы, который можно идентифицировать по пути и имени.
/// </summary>
internal abstract class VirtualFileSystemObject {
    public string RootRelativePath { get; }

    public string Name { get; }

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="VirtualFileSystemObject"/> с указанным путем от корня.
    /// </summary>
    /// <param name="rootRelativePath">Путь относительно корневой директории проекта.</param>
    /// <exception cref="ArgumentNullException">Возникает, если <paramref name="rootRelativePath"/> равен <c>null</c>, пустой или состоит только из пробелов.</exception>
    protected VirtualFileSystemObject(string rootRelativePath) {
        if (string.IsNullOrWhiteSpace(rootRelativePath))
            throw new ArgumentNullException(nameof(rootRelativePath));

        RootRelativePath = rootRelativePath;
        // If the path ends with a separator, Name is empty, because GetFileName returns the part
        // after the last separator.
        Name = Path.GetFileName(rootRelativePath);
    }
}
