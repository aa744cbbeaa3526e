using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>Предоставляет вспомогательные методы для работы с путями.</summary>
    internal static class PathUtility
    {
        /// <summary>Для заданных путей в <paramref name="basePath"/> и <paramref name="path2"/> возвращает
        /// относительный путь <paramref name="path2"/> по отношению к директории <paramref name="basePath"/>.</summary>
        /// <remarks><para><see href="https://stackoverflow.com/a/34890385"/></para></remarks>
        /// <param name="basePath">Базовая директория, к которой нужно формировать относительный путь.</param>
        /// <param name="path2">Путь к файлу или директории, которую нужно сделать относительной.</param>
        public static string GetRelativePath(string basePath, string path2)
        {
            return GetRelativePath(basePath, path2, Path.DirectorySeparatorChar, true);
        }

        /// <summary>Для заданных путей в <paramref name="basePath"/> и <paramref name="path2"/> возвращает
        /// относительный путь <paramref name="path2"/> по отношению к директории <paramref name="basePath"/>.</summary>
        /// <remarks><para><see href="https://stackoverflow.com/a/34890385"/></para></remarks>
        /// <param name="basePath">Базовая директория, к которой нужно формировать относительный путь.</param>
        /// <param name="path2">Путь к файлу или директории, которую нужно сделать относительной.</param>
        /// <param name="separator">Разделитель директорий.</param>
        /// <param name="includeDirectoryTraversals">Включать ли путь вверх к родительской директории \"..\",
        /// либо просто формировать путь вниз по иерархии.</param>
        public static string GetRelativePath(string basePath, string path2, char separator,
            bool includeDirectoryTraversals)
        {
            if (string.IsNullOrEmpty(basePath))
            {
                throw new ArgumentException("Path must have a value", nameof(basePath));
            }

            if (string.IsNullOrEmpty(path2))
            {
                throw new ArgumentException("Path must have a value", nameof(path2));
            }

            StringComparison comparisonMethod;

            // Here the comparison is ordinal, unlike the invariant-culture rule used by
            // PathStringComparer.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                comparisonMethod = StringComparison.OrdinalIgnoreCase;

                // https://stackoverflow.com/a/4110173
                // We can't make a relative path if the drives are different
                if (!string.Equals(Path.GetPathRoot(basePath), Path.GetPathRoot(path2), comparisonMethod))
                {
                    // Paths on different roots get path2 back unchanged, so the result may be
                    // absolute.
                    return path2;
                }
            }
            else
            {
                comparisonMethod = StringComparison.Ordinal;
            }

            int unequalComponentIndex = 0;

            // Both '\' and '/' split the path. A trailing separator yields an empty last element,
            // so "C:\a\" gives ["C:","a",""].
            string[] sourcePath = basePath.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
            string[] subjectPath = path2.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

            // The last element of basePath is left out of the comparison, so basePath is treated
            // as a directory only when it ends in a separator. For example, "/foo/bar" behaves
            // like its parent "/foo/".
            int sourceLen = sourcePath.Length - 1;
            int subjectLen = subjectPath.Length;

            int minLen = Math.Min(sourceLen, subjectLen);

            while (minLen > unequalComponentIndex)
            {
                if (!string.Equals(sourcePath[unequalComponentIndex], subjectPath[unequalComponentIndex],
                    comparisonMethod))
                {
                    // Found path components that are unequal
                    break;
                }

                // The loop stops early when one path is a prefix of the other, so the shared last
                // component is written out again instead of being consumed.
                if ((sourceLen == unequalComponentIndex && subjectLen > unequalComponentIndex + 1)
                    || (sourceLen > unequalComponentIndex && subjectLen == unequalComponentIndex + 1))
                {
                    // One path contains the other path
                    // C:\FooBar is compared to: C:\FooBar\Temp
                    // C:\FooBar\ is compared to: C:\FooBar\Temp
                    break;
                }

                unequalComponentIndex++;
            }

            string relativePath = "";

            // Work out if the source has some subslashes
            if (sourceLen + 1 == subjectLen && !string.IsNullOrEmpty(sourcePath[unequalComponentIndex])
                && string.Equals(sourcePath[unequalComponentIndex], subjectPath[unequalComponentIndex],
                comparisonMethod))
            {
                // Source: /foo/bar
                // Subject: /foo/bar-foobar.txt

                // Here we are in the final deepest directory
                // Because includeDirectoryTraversals is false we != "../"
                return relativePath;
            }

            if (includeDirectoryTraversals)
            {
                // 2 directory moves "../" for win i.e.: /foo/bar/Debug --> basePath == /foo/

                for (int dirsUp = unequalComponentIndex; sourceLen > dirsUp; dirsUp++)
                {
                    // One ".." is emitted for each unmatched source component. For example, a base
                    // of "/a/b/c/" against "/a/x" gives "../../x".
                    relativePath += ".." + separator;
                }
            }

            // Change directory to unequal path
            for (int component = unequalComponentIndex; subjectLen - 1 > component; component++)
            {
                // Intermediate components are joined with the separator argument, even though
                // splitting accepted both separator kinds.
                relativePath += subjectPath[component] + separator;
            }

            // A trailing separator on path2 leaves an empty last element, so the result then has
            // no final name and ends with a separator.
            if (!string.IsNullOrEmpty(subjectPath[subjectLen - 1]))
            {
                // Append the last portion of the subject (the filename comparison normally)
                relativePath += subjectPath[subjectLen - 1];
            }

            return relativePath;
        }

        /// <summary>Удаляет все разделители каталогов с конца строки, а затем добавляет системно-зависимый разделитель.
        /// <para>Каталоги в исходной строке <paramref name="path"/> обязательно должны заканчиваться разделителем (который системно-зависимый символ), иначе не будет работать метод <see cref="SecondStartsWithFirst"/> при определении полного пути до виртуального файла, если его шаблон пути был задан как, например, \*\*\* или **\* и т.п. <see cref="Wildcard"/>.</para></summary>
        /// <param name="path">Путь для исправления.</param>
        /// <returns>Возвращает исправленный относительный путь.</returns>
        public static string EnsureDirectorySeparatorCharAtTheEnd(string path)
        {
            // ТРЕБОВАНИЕ: каталоги в пути source ОБЯЗАТЕЛЬНО должны заканчиваться разделителем (который системно-зависимый символ), иначе не будет работать метод SecondStartsWithFirst при определении полного пути до виридуального файла, если его шаблон пути был задан как, например, \*\*\* или **\*.
            return path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>Разбивает путь к файлу или каталогу <paramref name="relativePath"/> на массив компонентов. Если
        /// путь включает в себя каталоги, и первый компонент не равен "..", то первый компонент будет добавлен
        /// как "." в результирующий массив. Метод сам выполняет упрощение пути.</summary>
        /// <param name="relativePath">Путь к файлу или каталогу для разбиения на компоненты. Это должен быть относительный путь и не квалифицированный
        /// (IsPathRooted = IsPathFullyQualified = false).</param>
        /// <returns>Возвращает массив компонентов пути к файлу или каталогу. Для файла возвращаемый массив будет
        /// всегда содержать имя файла в конце.</returns>
        /// <exception cref="ArgumentException">Путь должны быть относительным и не квалифицированным (IsPathRooted = IsPathFullyQualified = false).</exception>
        public static string[] GetRelativePathComponents(string relativePath)
        {
            // This rejects "C:\x", "/x", "\\server" and, on Windows, the drive-relative "C:x",
            // which IsPathRooted flags.
            if (IsPathFullyQualified(relativePath) || Path.IsPathRooted(relativePath))
                throw new ArgumentException("Путь должны быть относительным и не квалифицированным (IsPathRooted = IsPathFullyQualified = false).");
            string[] components = relativePath.Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            // Input made only of separators, or an empty string, gives ["."].
            if (components.Length == 0)
                return new[]{"."};

            var stack = new Stack<string>();
            var firstComp = components[0];
            // A leading "." or ".." is kept as is; any other first name is preceded by ".". For
            // example, "a/b" gives [".","a","b"].
            if (firstComp != "." && firstComp != "..")
            {
                stack.Push(".");
                stack.Push(firstComp);
            }
            else
            {
                stack.Push(firstComp);
            }

            for (var i = 1; i < components.Length; i++)
            {
                var comp = components[i];
                if (comp == ".")
                {
                    // Игнорируем .
                }
                else if (comp == "..")
                {
                    // When only the leading marker is left, ".." replaces "." or is added after
                    // "..". For example, "a/../../b" gives ["..","b"].
                    if (stack.Count == 1)
                    {
                        if (stack.Peek() == ".")
                        {
                            stack.Pop();
                            stack.Push("..");
                        }
                        else
                        {
                            stack.Push("..");
                        }
                    }
                    else if (stack.Peek() == "..")
                    {
                        stack.Push("..");
                    }
                    else
                    {
                        // A ".." cancels the preceding named component. For example, "a/b/../c"
                        // gives [".","a","c"].
                        stack.Pop();
                    }
                }
                else
                {
                    stack.Push(comp);
                }
            }

            // A Stack enumerates from the top, so Reverse restores the order from root to leaf.
            return stack.Reverse().ToArray();
        }

        /// <summary>Формирует регулярное выражение по шаблону <paramref name="pattern"/>.
        /// <para>Правила шаблонов:</para>
        /// <list type="bullet">
        /// <item><description>Любое количество произвольных символов *</description></item>
        /// <item><description>Один любой одиночный символ ?</description></item>
        /// <item><description>Нет поддержки многоточия **/</description></item>
        /// <item><description>Нет поддержки <a href="https://en.wikipedia.org/wiki/Glob_(programming)">фигурных скобок</a>.</description></item>
        /// </list></summary>
        /// <param name="pattern">Шаблон пути, соответствующий правилам.</param>
        public static Regex WildcardToRegex(string pattern)
        {
            // A blank pattern yields an unanchored ".*" that matches everything, and it is built
            // without RegexOptions.Compiled.
            if (string.IsNullOrWhiteSpace(pattern)) return new Regex(".*");
            // Escape turns '*' into "\*" and '?' into "\?", and only those escaped forms are
            // replaced. The match is anchored, so "*.txt" becomes "^.*\.txt$". '*' also matches
            // separators.
            return new Regex(
                "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$",
                RegexOptions.Compiled);
        }

        /// <summary>Метод возвращает <see langword="true"/>, если оба пути задают один и тот же путь, без учета регистра
        /// букв (для Windows).</summary>
        /// <param name="path1">Первый путь.</param>
        /// <param name="path2">Второй путь.</param>
        /// <returns>Возвращает <see langword="true"/>, если оба пути задают один и тот же путь, без учета регистра
        /// букв (для Windows).</returns>
        /// <exception cref="ArgumentException">Путь должны быть относительным и не квалифицированным (IsPathRooted = IsPathFullyQualified = false).</exception>
        public static bool RelativePathEquals(string path1, string path2)
        {
            if (IsPathFullyQualified(path1) || Path.IsPathRooted(path1) || IsPathFullyQualified(path2) || Path.IsPathRooted(path2))
                throw new ArgumentException("Пути должны быть IsPathRooted = IsPathFullyQualified = false.");
            var arr1 = GetRelativePathComponents(path1);
            var arr2 = GetRelativePathComponents(path2);
            // Both sides have already been simplified, so "a/./b" and "a/x/../b" compare as equal.
            if (arr1.Length != arr2.Length)
                return false;
            for (var i = 0; i < arr1.Length; i++)
            {
                var comp1 = arr1[i];
                var comp2 = arr2[i];
                if (!PathStringComparer.DefaultComparer.Equals(comp1, comp2))
                    return false;
            }
            return true;
        }

        /// <summary>Метод возвращает <see langword="true"/>, если второй путь начинается с первого, в противном случае
        /// метод возвращает <see langword="false"/>.</summary>
        /// <param name="path1">Путь до общего родительского каталога, для которого выполняется сверка с началом
        /// пути <paramref name="path2"/>.</param>
        /// <param name="path2">Путь, начало которого проверяется.</param>
        /// <returns>Возвращает <see langword="true"/>, если второй путь начинается с первого, в противном случае
        /// метод возвращает <see langword="false"/>.</returns>
        /// <exception cref="ArgumentException">Путь должны быть относительным и не квалифицированным (IsPathRooted = IsPathFullyQualified = false).</exception>
        public static bool SecondStartsWithFirst(string path1, string path2)
        {
            if (IsPathFullyQualified(path1) || Path.IsPathRooted(path1) || IsPathFullyQualified(path2) || Path.IsPathRooted(path2))
                throw new ArgumentException("Путь должны быть относительным и не квалифицированным (IsPathRooted = IsPathFullyQualified = false).");
            var arr1 = GetRelativePathComponents(path1);
            var arr2 = GetRelativePathComponents(path2);
            // The comparison is by whole components, so "a/b" does not count as the start of
            // "a/bc". A path counts as starting with itself.
            return arr2.Length >= arr1.Length && arr1.SequenceEqual(arr2.Take(arr1.Length), PathStringComparer.DefaultComparer);
        }

        /// <summary>Возвращает значение, показывающее, является ли указанный путь полным не квалифицированным путем.
        /// Заимствовано из исходника: <see href="https://github.com/dotnet/runtime/blob/master/src/System.Private.CoreLib/shared/System/IO/PathInternal.Unix.cs#L95">https://github.com/dotnet/runtime/blob/master/src/System.Private.CoreLib/shared/System/IO/PathInternal.Unix.cs#L95</see>.</summary>
        /// <param name="path">Путь к файлу или директории для проверки.</param>
        public static bool IsPathFullyQualified(string path)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            return !IsPartiallyQualified(path);
        }
        
        /// <summary>Возвращает значение, показывающее, частично ли указанный путь квалифицирован (напр.: "directory1\file1.txt" или "\dir\file.exe").
        /// Заимствовано из исходника: <see href="https://github.com/dotnet/runtime/blob/master/src/System.Private.CoreLib/shared/System/IO/PathInternal.Unix.cs#L100">https://github.com/dotnet/runtime/blob/master/src/System.Private.CoreLib/shared/System/IO/PathInternal.Unix.cs#L100</see>.</summary>
        /// <param name="path">Путь к файлу или директории для проверки.</param>
        internal static bool IsPartiallyQualified(string path)
        {
            // An empty or one-character path is never fully qualified.
            if (path.Length < 2)
            {
                // It isn't fixed, it must be relative.  There is no way to specify a fixed
                // path with one character (or less).
                return true;
            }

            if (IsDirectorySeparator(path[0]))
            {
                // There is no valid way to specify a relative path with two initial slashes or
                // \? as ? isn't valid for drive relative paths and \??\ is equivalent to \\?\
                return path[1] != '?' && !IsDirectorySeparator(path[1]);
            }

            // The only way to specify a fixed path that doesn't begin with two slashes
            // is the drive, colon, slash format- i.e. C:\
            return !((path.Length >= 3)
                && (path[1] == Path.VolumeSeparatorChar)
                && IsDirectorySeparator(path[2])
                // To match old behavior we'll check the drive character for validity as the path is technically
                // not qualified if you don't have a valid drive. "=:\" is the "=" file's default data stream.
                && IsValidDriveChar(path[0]));
        }

        internal static bool IsDirectorySeparator(char c)
        {
            return (c == Path.DirectorySeparatorChar) || (c == Path.AltDirectorySeparatorChar);
        }

        internal static bool IsValidDriveChar(char value)
        {
            // Only ASCII letters are accepted; other characters before ':' do not form a drive.
            return (value >= 'A' && value <= 'Z') || (value >= 'a' && value <= 'z');
        }

        public static bool EndsInDirectorySeparator(string path)
        {
            // Throws IndexOutOfRangeException on an empty string.
            return IsDirectorySeparator(path[path.Length - 1]);
        }

        /// <summary>Заменяет \ на /.
        /// <para>На основании метода <see cref="System.IO.Compression.ZipArchiveEntry.NormalizeFileName(string)"/>.</para></summary>
        /// <param name="path">Путь для нормализации.</param>
        public static string NormalizeUnixPath(string path)
        {
            StringBuilder sb = null;
            int start = 0;
            for (int i = 0; i < path.Length; i++)
            {
                char c = path[i];
                // The builder is created lazily, so a path without '\' is returned as the same
                // instance with no allocation.
                if (c == '\\')
                {
                    if (sb == null)
                        sb = new StringBuilder();

                    // Characters after the previous backslash that were not appended yet are
                    // copied before the '/'.
                    for (int j = start; j < i; j++)
                    {
                        char dirChar = path[j];
                        sb.Append(dirChar);
                    }

                    sb.Append('/');
                    start = i + 1;
                }
                else
                {
                    if (sb != null)
                    {
                        // Once the builder exists, later characters are appended directly and
                        // start moves with them, so the copy loop above appends nothing twice.
                        start++;
                        sb.Append(c);
                    }
                }
            }

            if (sb != null)
            {
                path = sb.ToString();
            }

            return path;
        }
    }
}
