using System;
using System.IO;

namespace LanneTra.Configuration.Inventory;

/// <summary>
/// Предоставляет информацию о файле в рамках виртуальной файловой системы.
/// </summary>
internal sealed class VirtualFile {
    /// <summary>
    /// Получает корневой относительный путь к файлу внутри виртуальной файловой системы.
    /// </summary>
    public string RootRelativePath { get; }

    /// <summary>
    /// Получает имя файла, включая расширение без полного пути.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Получает информацию об источнике, содержащем файл.
    /// </summary>
    public SourcePart Source => Folder.SourcePart;

    /// <summary>
    /// Получает относительный путь к файлу внутри источника.
    /// </summary>
    public string SourceRelativePath { get; }

    /// <summary>
    /// Получает виртуальную директорию, содержащую данный файл в файловой системе.
    /// </summary>
    public VirtualDirectory FileDirectory { get; }

    /// <summary>
    /// Получает полный путь к файлу в системе источника.
    /// </summary>
    public string SourceAbsolutePath { get; }

    /// <summary>
    /// Получает папку, в которой находится данный файл.
    /// </summary>
    public Folder Folder { get; }

    /// <summary>
    /// Получает или задает инвентарный файл шаблона, связанный с виртуальным файлом.
    /// </summary>
    public TemplateInventory Inventory { get; set; }

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="VirtualFile"/> с указанными параметрами пути и папки.
    /// </summary>
    /// <param name="rootRelativePath">Относительный путь от корня, представляющий путь файла к корню, исключая корневой путь.</param>
    /// <param name="directory">Виртуальная директория, к которой принадлежит файл.</param>
    /// <param name="sourceAbsolutePath">Абсолютный путь к файлу в системе-источнике.</param>
    /// <param name="folder">Папка, к которой принадлежит файл.</param>
    /// <exception cref="ArgumentNullException">Возникает, если <paramref name="rootRelativePath"/> или <paramref name="sourceAbsolutePath"/> не указан (null, пустая строка или только пробелы).</exception>
    /// <exception cref="ArgumentException">Возникает, если <paramref name="rootRelativePath"/> заканчивается символом разделителя каталогов.</exception>
    public VirtualFile(string rootRelativePath, VirtualDirectory directory, string sourceAbsolutePath, Folder folder) {
        // Null, empty or whitespace paths throw ArgumentNullException, even when the string is not
        // null.
        if (string.IsNullOrWhiteSpace(rootRelativePath))
            throw new ArgumentNullException(nameof(rootRelativePath));

        if (string.IsNullOrWhiteSpace(sourceAbsolutePath))
            throw new ArgumentNullException(nameof(sourceAbsolutePath));

        // A path ending in a separator names a directory, not a file, and would give an empty
        // Name.
        if (PathUtility.EndsInDirectorySeparator(rootRelativePath))
            throw new ArgumentException(nameof(rootRelativePath));

        RootRelativePath = rootRelativePath;
        SourceAbsolutePath = sourceAbsolutePath;

        Name = Path.GetFileName(rootRelativePath);
        FileDirectory = directory;
        SourceAbsolutePath = sourceAbsolutePath;
        Folder = folder;

        // Path inside the source. If the source root is "/s" and the file is "/s/a/b.txt", the
        // result is the relative path "a/b.txt". The file must therefore lie under the source
        // root.
        SourceRelativePath = PathUtility.GetRelativePath(Source.GetSourceAbsolutePath(), SourceAbsolutePath);
    }

    /// <summary>
    /// Возвращает строку, описывающую сопоставление между абсолютным путем источника и относительным путем корня.
    /// </summary>
    /// <returns>Строка, представляющая сопоставление путей источника и корня в формате "[SourceAbsolutePath] -> [RootRelativePath]".</returns>
    public string GetSourceAndTargetString() {
        return "[" + SourceAbsolutePath + "] -> [" + RootRelativePath + "]";
    }
}
